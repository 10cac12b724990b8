// Stand-in for iOS_PostToServices, the iOS share sheet plug-in: each post prints one line.
using System;
using UnityEngine;

public static class iOS_PostToServices {
	public class MailInfo {
		public string subject;
		public string[] toList, ccList, bccList;
	}

	public static bool Tweet(string message, string url, Texture2D image, string gameObjectName, string callbackMethod) {
		return Post("Twitter", message, url, image);
	}

	public static bool PostToFacebook(string message, string url, Texture2D image, string gameObjectName, string callbackMethod) {
		return Post("Facebook", message, url, image);
	}

	public static bool SendMail(ref MailInfo mailInfo, string message, string url, Texture2D image, string gameObjectName, string callbackMethod) {
		return Post("Mail", message, url, image);
	}

	static bool Post(string service, string message, string url, Texture2D image) {
		Console.WriteLine(service + ": " + message + " " + url + " " + image.width + "x" + image.height);
		return true;
	}
}
