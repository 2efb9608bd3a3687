/*
 * Runs a small HTTP server on a free loopback port that serves the byte arrays in _files, boots
 * the player with a cross-promotion argument pointing at it, and checks what the game downloads,
 * stores in PlayerPrefs and the data folder, and shows. The cases cover banner lists, push entries
 * filtered by app and country, text that is not the expected JSON, and the more-games screen built
 * from a local moregames.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrossTests : PlayerTest
{
    private readonly HttpListener _server = new HttpListener();
    private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
    private readonly string _url;

    // The maker's server, on this machine: serves _files by path.
    public CrossTests()
    {
        // Binding port 0 makes the system pick a free port, which is read and released so the
        // listener can take it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        _url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        _server.Prefixes.Add(_url);
        _server.Start();
        Task.Run(async () =>
        {
            while (_server.IsListening)
            {
                HttpListenerContext context = await _server.GetContextAsync();
                // The request path without its leading slash is the key, so _url + "banner1.png"
                // serves _files["banner1.png"]; any other path gets 404.
                if (_files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out byte[] body))
                    context.Response.OutputStream.Write(body);
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
        // The push test expects a country list holding US to pass and one with only KR to fail
        // under this setting.
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // Seeded before every test; the agreement tests set IsAgreeInfo back to 0 so that the
        // agreement screen appears.
        Saved(("IsAgreeInfo", 1), ("IsFirstTime", 0), ("AttendanceDay", 365 * 9999));
    }

    public override void Dispose()
    {
        _server.Close();
        base.Dispose();
    }

    // A PNG's signature and header: all the picture that the game reads.
    private static byte[] Png(int width, int height)
    {
        byte[] png = new byte[33];
        Encoding.ASCII.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR").CopyTo(png, 0);
        // Bytes 16 to 19 hold the width and 20 to 23 the height, each as a big-endian 32-bit
        // number; the bytes after them stay zero.
        BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
        BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
        return png;
    }

    private void LaunchWith(int kind, string json)
    {
        _files["cross.json"] = Encoding.UTF8.GetBytes(json);
        // The JSON is served at _url + "cross.json", whose address goes into the boot argument;
        // the tests pass kind 1 with a notilist of banners and kind 0 with push entries.
        UnityPlayer.Boot(new[] { "CrossManager NativeCrossSet android|png|720x1280|" + kind + "|com.example.bowling|" + _url + "cross.json|1" });
    }

    [Fact]
    public void MarketBannersAreStoredAndShownInTurnOnTheMainMenu()
    {
        _files["banner1.png"] = Png(360, 640);
        _files["banner2.png"] = Png(720, 1280);
        LaunchWith(1, "{\"notilistcnt\": 2, \"notilist\": [{\"url\": \"" + _url + "banner1\", \"id\": \"com.example.one\"},"
            + " {\"url\": \"" + _url + "banner2\", \"id\": \"com.example.two\"}]}");
        // The list gives "banner2" without an extension, and the game stores the bytes served for
        // banner2.png as banner2.png in the data folder.
        Assert.Equal(Png(720, 1280), File.ReadAllBytes(Path.Combine(Data, "banner2.png")));
        Assert.Equal(2, PlayerPrefs.GetInt("CDN_CROSS_CNT"));
        Assert.Equal("banner1", SpriteOf("CrossPopup", "imgButton"));
        Assert.Equal(new Vector2(720, 1280), Under("CrossPopup", "imgButton").GetComponent<RectTransform>().sizeDelta);
        // Clicking the banner logs the market address of the first entry's id and moves on to the
        // second banner.
        Assert.Contains("market://details?id=com.example.one", Logged(() => Run("click CrossPopup OnClick")));
        Assert.Equal("banner2", SpriteOf("CrossPopup", "imgButton"));
        Run("key escape");
        Assert.False(Shown("CrossPopup"));
    }

    /// <summary>
    /// A format string: {0} is the denied app id and {1} the allowed country list, with literal
    /// braces doubled.
    /// </summary>
    private const string Push = "{{\"DENY_APPID\": \"{0}\", \"PACKAGE\": [{{\"ALLOW_CONTRY_CODE\": \"{1}\", \"DENY_CONTRY_CODE\": \"empty\","
        + " \"720x1280\": \"http://127.0.0.1:1/push\", \"android\": \"com.example.other\"}}]}}";

    [Fact]
    public void PushBannersAreStoredForAnAllowedCountryAndNotForADeniedApp()
    {
        LaunchWith(0, string.Format(Push, "com.example.none", "KR|US"));
        // Allowed: the denied id names another app and US is in the list; the stored address gets
        // .png added.
        Assert.Equal(("http://127.0.0.1:1/push.png", 1), (PlayerPrefs.GetString("CDN_CROSS_URL0"), PlayerPrefs.GetInt("CDN_CROSS_CNT")));
        LaunchWith(0, string.Format(Push, "com.example.bowling", "KR|US"));
        // Refused because the denied id equals the package given in LaunchWith.
        Assert.Equal(0, PlayerPrefs.GetInt("CDN_CROSS_CNT"));
        LaunchWith(0, string.Format(Push, "com.example.none", "KR"));
        Assert.Equal(0, PlayerPrefs.GetInt("CDN_CROSS_CNT"));
    }

    [Fact]
    public void TextThatIsEmptyOrNotJsonStoresNothing()
    {
        LaunchWith(1, "<html>not found</html>");
        Assert.Equal((0, false), (PlayerPrefs.GetInt("CDN_CROSS_CNT"), Shown("CrossPopup")));
        LaunchWith(0, "");
        Assert.Equal(0, PlayerPrefs.GetInt("CDN_CROSS_CNT"));
        // Valid JSON with a count but no notilist logs an error, yet the player still reaches the
        // main menu with nothing stored.
        Assert.Contains("[error]", Logged(() => LaunchWith(1, "{\"notilistcnt\": 1}")));
        Assert.Equal(("MainScene", 0), (Scene, PlayerPrefs.GetInt("CDN_CROSS_CNT")));
    }

    [Fact]
    public void MoreGamesScreenFillsItsTwelveButtonsFadingTheInstalledOnes()
    {
        string[] images = { "bg", "btnback", "gotit", "x", "more", "start" };
        foreach (string image in images.Concat(Enumerable.Range(1, 12).Select(i => "icon" + i)))
            File.WriteAllBytes(Path.Combine(Data, image + ".png"), Png(100, 100));
        // Only the second icon is marked as installed.
        File.WriteAllText(Path.Combine(Data, "moregames.json"), "{\"screen\": 1, \"background\": \"bg.png\", \"btnback\": \"btnback.png\", \"gotit\": \"gotit.png\","
            + " \"xbtn\": \"x.png\", \"morebtn\": \"more.png\", \"startbtn\": \"start.png\", \"icons\": ["
            + string.Join(",", Enumerable.Range(1, 12).Select(i => "{\"package\": \"com.example.g" + i + "\", \"image\": \"icon" + i + ".png\", \"exist\": " + (i == 2 ? "true" : "false") + "}")) + "]}");
        Saved(("IsAgreeInfo", 0));
        UnityPlayer.Boot(new string[0]);
        Run("click AgreeScene agreeUse", "click AgreeScene agreeInfo", "wait 1.1");
        Assert.Equal("MoreScene", Scene);
        MoreButton[] buttons = Find("MoreGamesUI").GetComponentsInChildren<MoreButton>();
        Assert.Equal(Enumerable.Range(1, 12).Select(i => "com.example.g" + i), buttons.Select(b => b.packageInfo));
        Assert.Equal(Enumerable.Range(1, 12).Select(i => "icon" + i), buttons.Select(b => b._imgIcon.sprite.name));
        // Only the installed game shows the got-it image, and its icon is faded below full alpha.
        Assert.Equal(new[] { false, true, false }, buttons.Take(3).Select(b => b._imgGotIt.enabled));
        Assert.True(buttons[1]._imgIcon.color.a < 1 && buttons[0]._imgIcon.color.a == 1);
        Assert.Contains("market://details?id=com.example.g1", Logged(() => Run("click more1 OnClick")));
        Run("key escape");
        Assert.Equal("MainScene", Scene);
    }

    [Fact]
    public void WithoutTheListAgreeingLeadsToTheMainMenu()
    {
        Saved(("IsAgreeInfo", 0));
        UnityPlayer.Boot(new string[0]);
        // No moregames.json was written here, so the more-games view is expected to report false.
        Assert.False(MoreManager.Instance.isMoreViewOk());
        Run("click AgreeScene agreeUse", "click AgreeScene agreeInfo", "wait 1.1");
        Assert.Equal("MainScene", Scene);
    }
}
