/*
 * Wraps the Facebook SDK for sign-in and link sharing. Login asks for public_profile and email and
 * reports success only when there is no error, no cancel and an access token. GetUserDetails then
 * queries the graph "me" fields and replaces the static user on success. Any callback may be null.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in: login with read permissions, then the user's details from the graph ("me"), kept in user.
/// </summary>
public static class FBWrapper
{
	public class UserDetails
	{
		public string id = string.Empty;
		public string email = string.Empty;
		public string firstName = string.Empty;
		public string lastName = string.Empty;
		public string avatarUrl = string.Empty;
	}

	public static UserDetails user = new UserDetails();

	public static bool initialized { get { return FB.IsInitialized; } }

	public static void Initialize()
	{
		if (!FB.IsInitialized)
		{
			FB.Init();
		}
	}

	public static void Login(Action successCallback, Action failureCallback)
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, result =>
		{
			if (string.IsNullOrEmpty(result.Error) && !result.Cancelled && result.AccessToken != null)
			{
				if (successCallback != null) successCallback();
			}
			else if (failureCallback != null)
			{
				failureCallback();
			}
		});
	}

	public static void GetUserDetails(Action successCallback, Action failureCallback)
	{
		FB.API("me?fields=id,email,first_name,last_name,picture", HttpMethod.GET, result =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				if (failureCallback != null) failureCallback();
				return;
			}

			// A fresh object replaces user, so a field the response lacks becomes an empty string
			// rather than keeping its old value.
			user = new UserDetails
			{
				id = Field(result, "id"),
				email = Field(result, "email"),
				firstName = Field(result, "first_name"),
				lastName = Field(result, "last_name"),
				avatarUrl = Field(result, "picture")
			};
			if (successCallback != null) successCallback();
		});
	}

	static string Field(IResult result, string key)
	{
		object v;
		// A missing key or a null value gives an empty string; any other value becomes its
		// ToString text.
		return result.ResultDictionary.TryGetValue(key, out v) && v != null ? v.ToString() : string.Empty;
	}

	public static void FeedShare(string link, string title, string caption, string description, string picture, Action callback)
	{
		// An empty picture sends no image URI, and callback runs whatever the share result,
		// including an error or a cancel.
		FB.ShareLink(new Uri(link), title, description, string.IsNullOrEmpty(picture) ? null : new Uri(picture), result =>
		{
			if (callback != null) callback();
		});
	}
}
