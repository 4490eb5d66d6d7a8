/*
 * Each test runs the example as its own process through App.Run, which feeds it a command script
 * on a data folder and returns the printed output along with that folder. Scripts are built from
 * the path and command constants in JobsPose. Results are read from `show` lines with Is, Get and
 * Gets, or from files the run left in the data or external folder. A second Run on the same folder
 * sees what the first one saved. Run itself fails a test on any `error:` line or after sixty
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using static App;
using static JobsPose;

// The screenshot, video, display, download, store, bone setup and message jobs, each run through the example as a user runs it.
public class JobsOut
{
    [Fact]
    public void Screenshot_to_the_external_shots_folder_and_share()
    {
        // The shot is expected under AnimItShots in the folder passed as --external, named for
        // scene Scene_00 and frame 01.
        string ext = NewDir(), shot = ext + "/AnimItShots/Scene_00_imgs/Scene_00_fr_01.jpg";
        var (o, _) = Run("tap UI/ScreenshotBtn\ntap UI/ShareBtn", external: ext);
        Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(shot)[..3]); // a JPEG
        Assert.Contains("\nshareText: ", o); // the phrases
        Assert.Contains(" | " + shot, o); // and the image
    }

    [Fact]
    public void Record_writes_one_video_frame_per_step_of_the_longest_queue()
    {
        string ext = NewDir();
        Run($"tap {Fr}PlusFrameBtn\n{Paths}tap UI/Anims/Ctrl/InbetwPlusBtn\ntap UI/Anims/Ctrl/InbetwPlusBtn\ntap UI/PathsModeBtns/PlayOnceBtn(Clone)\nframes 300", external: ext);
        byte[] avi = File.ReadAllBytes(ext + "/AnimItShots/Scene_00.avi");
        Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
        // Offset 48 is the total-frames field of the AVI main header: 12 bytes of RIFF header, 12
        // of the hdrl list header and 8 of the avih chunk header come first, then four other
        // 4-byte fields. Character 2 gives 3 x 1 x 10 = 30, which beats character 1's 16, so 30 is
        // expected.
        Assert.Equal(3 * 1 * (9 + 1), BitConverter.ToInt32(avi, 48)); // frames x cycles x (in-betweens + 1) of character 2 (1: 2 x 1 x 8)
    }

    [Fact]
    public void Display_toggles_change_what_they_name_and_settings_are_kept()
    {
        const string s = "UI/SingleAnim/", box = "UI/Menu/Scenes/GhostShaderCheckbox";
        var (o, d) = Run($"show Land\ntap UI/LightBtn\nshow Light\ntap UI/ParticlesBtn\nshow Particles\ntap UI/FlatShaderBtn\nshow Character_1/body_geo\ntap {s}JointsBtn" +
            $"\nshow UI/Joints/1\nframes 60\nshow UI/Joints/1\ntap {s}FrameHiderBtn\nshow {s}FrameCtrls\nshow {Num}\ntap {s}PosesMenuBtn\nshow {s}PosesMenu\ntap UI/EditModeFwdBtn" +
            $"\ntap UI/Anims/Grids/AnimGrid_1/00\ntap UI/PathsModeBtns/SnapBtn\ndrag PosController_1 0 100\nshow PosController_1\n{Menu}tap {box}\ntap {Scn}CullOffCheckbox");
        Is(o, "Light", "intensity", "0.1");
        Is(o, "Particles", "playing", "True");
        Is(o, "Character_1/body_geo", "material", "Flat");
        Is(o, "UI/Joints/1", "active", "True", "False"); // shown, then faded away
        Is(o, s + "FrameCtrls", "active", "False");
        Is(o, Num, "active", "True");
        Is(o, s + "PosesMenu", "active", "True");
        // Split(", ")[1] takes y out of "(x, y, z)"; with snapping turned off, the upward drag
        // must leave y somewhere other than 3.
        Assert.NotEqual("3", Get(o, "PosController_1", "pos").Split(", ")[1]); // not snapped to the floor
        Is(o, "Land", "material", "Blank");
        (o, _) = Run($"{Menu}show {box}\nshow Land", d);
        Is(o, box, "checked", "True");
        Is(o, "Land", "material", "LandCullOff"); // the cull-off setting, read at start
    }

    [Fact]
    public void Sample_animation_is_downloaded_into_the_data_folder()
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint to
        // build the proxy address.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        byte[] body = Encoding.ASCII.GetBytes("an animation");
        string request = null;
        // Serves a single connection as the proxy. It keeps only the request line, which for a
        // proxy carries the full URL, answers a fixed 200 with the body, then closes.
        Task.Run(() =>
        {
            using var client = server.AcceptTcpClient();
            var stream = client.GetStream();
            request = new StreamReader(stream).ReadLine();
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n").Concat(body).ToArray());
        });
        string proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
        // Both spellings are set and NO_PROXY is cleared, so the child process's HttpClient sends
        // the download through this listener.
        var env = new Dictionary<string, string> { ["HTTP_PROXY"] = proxy, ["http_proxy"] = proxy, ["NO_PROXY"] = "", ["no_proxy"] = "" };
        var (_, d) = Run($"{Menu}tap {Scn}DownloadSampleBtn\nframes 20000", env: env);
        // Stopping the listener makes the second run's proxy connection fail.
        server.Stop();
        Assert.Equal("GET http://downloads.example/animations/onHorse.a01 HTTP/1.1", request);
        Assert.Equal(body, File.ReadAllBytes(d + "/onHorse.a01"));
        (_, d) = Run($"{Menu}tap {Scn}DownloadSampleBtn\nframes 20", env: env); // the server is gone: nothing is written
        Assert.False(File.Exists(d + "/onHorse.a01"));
    }

    [Fact]
    public void Store_link_and_installer_readout()
    {
        string ext = NewDir(), readout = $"tap {Scn}InstallerBtn\nshow UI/Message\n";
        var (o, _) = Run($"show UI/LinkPlace\n{Menu}tap {Scn}PaidVersionBtn\n{readout}{readout}{readout}", external: ext);
        Assert.Contains("\nOpenURL: https://play.google.com/store/apps/details?id=", o);
        Is(o, "UI/LinkPlace", "children", "GetAppBtn(Clone)"); // added for the unknown (empty) installer
        Is(o, "UI/Message", "text", ext, "", ext); // storage folder, installer, storage folder
    }

    [Fact]
    public void Bone_setup_writer_saves_the_bones_local_positions()
    {
        var (_, d) = Run("tap UI/TrsSetup/SaveTrsBtn(Clone)");
        // 19 bones and the two foot targets, where the figure's bone file put them
        Assert.Equal(File.ReadAllBytes(AppContext.BaseDirectory + "/Resources/TrssNew/char15.bytes"), File.ReadAllBytes(d + "/char15.trs"));
    }

    [Fact]
    public void Message_fades_in_and_out_and_running_text_types_itself()
    {
        var (o, _) = Run($"tap UI/SaveSceneBtn\n{Rep(15, "show UI/Message", "frames 10")}{Menu}{Rep(3, "frames 10", $"show {Scn}RunningText")}");
        Assert.Equal("scene Scene_00 saved", Get(o, "UI/Message", "text"));
        var alpha = Gets(o, "UI/Message", "alpha").Select(a => float.Parse(a, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        int top = alpha.IndexOf(alpha.Max());
        // The alpha must rise to at least 0.9 and fall again. For example, with samples 0.3 … 1 …
        // 0.2 the peak is 1, which is above both the first and the last sample.
        Assert.True(alpha[top] >= 0.9f && alpha[0] < alpha[top] && alpha.Last() < alpha[top], string.Join(" ", alpha));
        Assert.Equal("False", Get(o, "UI/Message", "shown"));
        var typed = Gets(o, Scn + "RunningText", "text");
        // xUnit's StartsWith takes the expected start first, so each typed text must be a prefix
        // of the full sentence.
        Assert.All(typed, t => Assert.StartsWith(t, "Pose the figures, add frames and press play."));
        Assert.True(typed[0].Length < typed[1].Length && typed[1].Length < typed[2].Length, string.Join("|", typed));
    }
}
