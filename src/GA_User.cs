/*
 * Builds a GameAnalytics user record from whichever fields are supplied and adds it to GA_Queue
 * under the GA_User category. Both public NewUser overloads go through CreateNewUser. The short
 * overload leaves all device and platform fields null, so only gender, birth year and friend count
 * can be sent.
 */
using System;
using System.Collections;

public class GA_User {	
	private void CreateNewUser(Gender gender, Nullable<int> birth_year, Nullable<int> friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk) {
		Hashtable userData = new Hashtable();
		// Unknown gender adds no gender field. Male and Female store a single char, not a string.
		if(gender == Gender.Male) {
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
		}
		else if(gender == Gender.Female) {
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
		}
		
		// A birth year of 0 is treated like a missing one and left out.
		if(birth_year.HasValue && birth_year.Value != 0)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
		
		// Unlike birth year, a friend count of 0 is still sent.
		if(friend_count.HasValue)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
		
		// Each string field is added whenever it is not null.
		if(ios_id != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
		
		if(android_id != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
		
		if(platform != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
		
		if(device != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
		
		if(os != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
		
		if(osVersion != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
		
		if(sdk != null)
			userData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		
		// With Unknown gender and every other field absent, the record is empty, so a warning is
		// logged and nothing is queued.
		if (userData.Count == 0) {
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;	
		}
		
		GA_Queue.AddItem(userData, GA_Submit.CategoryType.GA_User, false);
	}
	
	public enum Gender {
		Unknown,
		Male,
		Female
	}
	
	public void NewUser(Gender gender, Nullable<int> birth_year, Nullable<int> friend_count) {
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null);
	}
	
	public void NewUser(Gender gender, Nullable<int> birth_year, Nullable<int> friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk) {
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk);
	}
}
