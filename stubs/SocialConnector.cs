// Stand-in for the SocialConnector plug-in: prints what the phone's share sheet would get.
using System;
using System.IO;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            Console.WriteLine("Share: " + text.Replace("\n", "\\n") + " | url: " + url + " | image: " + (File.Exists(textureUrl) ? textureUrl : "(no file at " + textureUrl + ")"));
        }
    }
}
