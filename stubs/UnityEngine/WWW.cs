// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST of the form's fields, sent in
// the background. These machines reach no other host, so a URL that names anything but this
// machine (decided from the URL alone, with no name lookup) ends at once and sends nothing.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW {
        static readonly HttpClient client = new HttpClient();

        public WWW(string url, WWWForm form) {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback) return;
            Task.Run(async () => {
                try {
                    using (var response = await client.PostAsync(uri, new FormUrlEncodedContent(form.fields))) {
                    }
                } catch (HttpRequestException) {
                }
            });
        }
    }
}
