// Stand-in for the Unity engine's social platform API and Game Center. Game Center is a sign-in
// service that cannot be had here: its stand-in is never signed in, refuses every sign-in and
// every report, and shows nothing.
using System;

namespace UnityEngine.SocialPlatforms {
    public enum TimeScope {
        AllTime
    }

    public interface ILocalUser {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement {
        string id { get; set; }
        double percentCompleted { get; set; }
        void ReportProgress(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    public class GameCenterPlatform {
        class LocalUser : ILocalUser {
            public bool authenticated { get { return false; } }
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }

            public void Authenticate(Action<bool> callback) {
                callback(false);
            }
        }

        class Achievement : IAchievement {
            public string id { get; set; }
            public double percentCompleted { get; set; }

            public void ReportProgress(Action<bool> callback) {
                callback(false);
            }
        }

        public ILocalUser localUser { get; } = new LocalUser();

        public IAchievement CreateAchievement() {
            return new Achievement();
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            callback(false);
        }

        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) {
        }
    }
}
