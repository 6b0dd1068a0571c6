using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Where the game server and the web services are. Read from ServerConfig.json next to the program;
/// the same values stand here in case the file is missing.
/// </summary>
public static class ServerConfig
{
    public static string serverAddress = "127.0.0.1";
    public static int serverPort = 9933;
    public static bool allowBlueBox = false;
    public static bool useEncryption = false;
    public static string webServicesAddress = "127.0.0.1:8099";

    static ServerConfig()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "ServerConfig.json");
        if (!File.Exists(path))
            return;

        JsonElement root = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
        JsonElement v;
        if (root.TryGetProperty("serverAddress", out v)) serverAddress = v.GetString();
        if (root.TryGetProperty("serverPort", out v)) serverPort = v.GetInt32();
        if (root.TryGetProperty("allowBlueBox", out v)) allowBlueBox = v.GetBoolean();
        if (root.TryGetProperty("useEncryption", out v)) useEncryption = v.GetBoolean();
        if (root.TryGetProperty("webServicesAddress", out v)) webServicesAddress = v.GetString();
    }
}
