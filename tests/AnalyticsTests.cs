/*
 * Checks the analytics client by pointing it at a loopback HTTP listener that keeps the form of
 * every POST, then reading the fields back by their protocol keys. Each test instance builds its
 * own Collector: it picks a free port, and a background thread parses each request body and queues
 * it for next() to take. Some tests call Client directly with collector.url. The last one sets
 * GOOGLE_ANALYTICS_URL so that the game's own analytics posts to the collector while the test
 * drives menus and levels. Dispose clears that variable and closes the listener before the base
 * cleanup deletes the prefs folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using com.beltelor.google_universal_analytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest {
    /// <summary>
    /// Empty marker types. Their instances serve only as keys in the index maps and value maps that
    /// Client takes.
    /// </summary>
    class Metric : IMetric {}
    class Dimension : IDimension {}

    /// <summary>
    /// A Measurement Protocol collector on this machine: keeps the form of every POST it gets.
    /// </summary>
    sealed class Collector : IDisposable {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Hands parsed hits from the listener thread to the test thread.
        /// </summary>
        readonly BlockingCollection<NameValueCollection> hits = new BlockingCollection<NameValueCollection>();
        public readonly string url;

        public Collector() {
            // Binding port 0 lets the system choose a free port. The socket is stopped at once so
            // that HttpListener can take the same port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            // HttpListener prefixes must end in a slash.
            url = "http://127.0.0.1:" + port + "/collect/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() => {
                try {
                    while (true) {
                        // Blocks until a request arrives. Closing the listener in Dispose makes
                        // this throw, and the catches below end the thread quietly.
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream)) {
                            // The body is the url-encoded form, so each field becomes one key. The
                            // indexer returns null for a key that was never sent, and tests use
                            // that to check that fields were left out.
                            hits.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                        }
                        // Closing the response completes the sender's POST.
                        context.Response.Close();
                    }
                } catch (HttpListenerException) {
                } catch (ObjectDisposedException) {
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Waits for the first hit that fits, passing over the others.
        /// </summary>
        public NameValueCollection next(Func<NameValueCollection, bool> fits) {
            NameValueCollection hit;
            // Each wait lasts up to 5 s and restarts after every hit. Hits that do not fit are
            // dropped for good, so a later call never sees them. The timeout fires only after 5 s
            // with no hit at all.
            while (hits.TryTake(out hit, TimeSpan.FromSeconds(5))) {
                if (fits(hit)) return hit;
            }
            throw new TimeoutException("No such hit arrived");
        }

        public void Dispose() {
            listener.Close();
        }
    }

    readonly Collector collector = new Collector();

    public override void Dispose() {
        // Cleared first, so that a later test's game does not post to a closed listener.
        Environment.SetEnvironmentVariable("GOOGLE_ANALYTICS_URL", null);
        collector.Dispose();
        base.Dispose();
    }

    [Fact]
    public void AnEventHitCarriesTheCommonFieldsAndItsMetricsAndDimensionsAtTheirIndexes() {
        var metric = new Metric();
        var dimension = new Dimension();
        // The metric is mapped to index 4 and the dimension to index 9. Per-event values for them
        // should appear under those indexes.
        var client = new Client("UA-1-2", "client-7", "app", "1.2", new Dictionary<IMetric, uint> { { metric, 4 } },
            new Dictionary<IDimension, uint> { { dimension, 9 } }, collector.url);

        client.Event("level", "finished", "w1:l5", 3, new Dictionary<IMetric, uint> { { metric, 12 } },
            new Dictionary<IDimension, string> { { dimension, "PC" } });

        var hit = collector.next(h => true);
        // Traced: metric index 4 with value 12 gives cm4=12, and dimension index 9 with "PC" gives
        // cd9=PC. The other keys carry the constructor's and Event's arguments.
        Assert.Equal(new[] { "1", "UA-1-2", "client-7", "app", "1.2", "event", "level", "finished", "w1:l5", "3", "12", "PC" },
            new[] { "v", "tid", "cid", "an", "av", "t", "ec", "ea", "el", "ev", "cm4", "cd9" }.Select(k => hit[k]));
    }

    [Fact]
    public void ScreenViewItemAndSessionHitsCarryTheirOwnFields() {
        var client = new Client("UA-1-2", "client-7", "app", "1.2", new Dictionary<IMetric, uint>(), new Dictionary<IDimension, uint>(), collector.url);

        client.AppView("Menu.Screens.Initial");
        // Each hit is picked by its "t" field rather than taken in arrival order.
        Assert.Equal("Menu.Screens.Initial", collector.next(h => h["t"] == "screenview")["cd"]);

        client.Item("zetium", 99, 10, "pack_10", category: "USD");
        var item = collector.next(h => h["t"] == "item");
        Assert.Equal(new[] { "zetium", "99", "10", "pack_10", "USD" }, new[] { "in", "ip", "iq", "ic", "iv" }.Select(k => item[k]));
        // The test does not fix the transaction id, only that one is sent.
        Assert.NotEmpty(item["ti"]);

        client.SessionEnd();
        // Session end is sent as an event hit whose "sc" field is "end".
        Assert.Equal("end", collector.next(h => h["t"] == "event")["sc"]);
    }

    [Fact]
    public void NullValuesAreLeftOutAndValuesPastTheProtocolLimitThrow() {
        var client = new Client("UA-1-2", "client-7", "app", "1.2", new Dictionary<IMetric, uint>(), new Dictionary<IDimension, uint>(), collector.url);

        client.Event(null, "robot-used", "r2-s1");
        var hit = collector.next(h => true);
        // A null category is left out of the form instead of being sent empty. No value argument
        // means no "ev" key.
        Assert.Null(hit["ec"]);
        Assert.Null(hit["ev"]);
        Assert.Equal("r2-s1", hit["el"]);

        // A 501-character label throws before anything is sent, and the exception names the label
        // parameter.
        var error = Assert.Throws<ArgumentException>(() => client.Event("level", "died", new string('l', 501)));
        Assert.Equal("label", error.ParamName);
    }

    [Fact]
    public void EveryEventOfAPlayReachesBothBackendsUnderOneClientIdKeptAcrossLaunches() {
        // Routes the game's own analytics to this test's collector.
        Environment.SetEnvironmentVariable("GOOGLE_ANALYTICS_URL", collector.url);
        var log = console(() => {
            toWorlds();
            click("buttons/btn_more");
            click("buttons/btn_music_on");
            // The client id of the first options event. It is compared after the restart below.
            var clientId = collector.next(h => h["ec"] == "options")["cid"];
            // Gives enough zetium and unlocks robot 2 so that the robot screen can make it the one
            // in use.
            GeneralInfo.totalZetium = 40;
            GeneralInfo.unlockRobot(2);
            click("buttons/btn_orbots");
            frames(2);
            press(KeyCode.JoystickButton4);
            press(KeyCode.JoystickButton0);
            Assert.Equal("robot", collector.next(h => h["ea"] == "robot-used")["ec"]);

            // A restart keeps only what PlayerPrefs wrote. A matching cid afterwards shows that
            // the client id is stored there.
            restart();
            launch("Level1_5");
            press(KeyCode.Space);
            seconds(0.2f);
            var started = collector.next(h => h["ea"] == "started");
            // A level launched directly still sends its start hit with the kept client id and the
            // custom dimensions cd1 to cd3.
            Assert.Equal(new[] { clientId, "level", "w1:l5", "PC", "1", "1" },
                new[] { "cid", "ec", "el", "cd1", "cd2", "cd3" }.Select(k => started[k]));
        });
        // The other backend shows up as console lines, which console() captured during the whole
        // play.
        Assert.Contains("GameAnalytics GA_Event: event_id=music:disabled", log);
        Assert.Contains("GameAnalytics GA_Event: event_id=level:started:w1:l5:PC", log);
    }
}
