/*
 * Holds fixed web addresses as static read-only strings, one for each site or social page, so that
 * every caller uses the same value.
 */
using UnityEngine;

namespace Data
{
	public static class Links
	{
		public static readonly string MELVIFEN = "http://www.publisher.example";
		public static readonly string WEB = "http://www.studio.example";
		public static readonly string TWITTER = "http://www.twitter.com/examplestudio";
		public static readonly string GOOGLE_PLUS = "https://plus.google.com/b/GOOGLE_PLUS_PAGE_ID/GOOGLE_PLUS_PAGE_ID";
		public static readonly string FACEBOOK = "https://www.facebook.com/ExampleStudio";
	}
}
