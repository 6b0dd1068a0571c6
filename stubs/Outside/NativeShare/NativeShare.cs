// Stand-in for the native share plugin (an OS service): prints what it was asked to send.
using System;

public static class NativeShare
{
    public static void SendSMS(string to, string message) => Console.WriteLine($"NativeShare SMS to '{to}': {message}");

    public static void SendEmail(string to, string subject, string body) =>
        Console.WriteLine($"NativeShare e-mail to '{to}', subject '{subject}': {body}");
}
