// Stands in for the GREE SDK's sign-in (Gree.Authorizer, Gree.User): sign-in always succeeds, at once, with a local user.
using System;
using UnityEngine;

namespace Gree
{
	public class User
	{
		public const string LocalName = "LocalPlayer";
		public string userName { get; private set; }
		public User(string name) { userName = name; }
	}

	public class Authorizer
	{
		// Signed in or not; a test may set it back to false.
		public static bool authorized;

		public static bool IsAuthorized() { return authorized; }

		public static void Login(Action<User> callback)
		{
			authorized = true;
			Debug.Log("Gree login: " + User.LocalName);
			callback(new User(User.LocalName));
		}
	}
}
