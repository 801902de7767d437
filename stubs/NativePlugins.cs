// Stand-in for the sign-in and leaderboard plug-in: one local user, each board's best kept in memory.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins {
    public class LocalUser {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion) {
            // Always succeeds at once; on a device sign-in can fail or be cancelled.
            IsAuthenticated = true;
            onCompletion(true, null);
        }

        public void SignOut(Action<bool, string> onCompletion) {
            IsAuthenticated = false;
            onCompletion(true, null);
        }

        public override string ToString() { return "LocalUser signed in: " + IsAuthenticated; }
    }

    public class GameServices {
        public LocalUser LocalUser = new LocalUser();
        public Dictionary<string, long> Best = new Dictionary<string, long>();

        public bool IsAvailable() { return true; }

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion) {
            if (!LocalUser.IsAuthenticated) {
                onCompletion(false, "nobody is signed in");
                return;
            }
            if (!Best.TryGetValue(globalID, out long best) || score > best) Best[globalID] = score;
            onCompletion(true, null);
        }
    }
}

namespace VoxelBusters.NativePlugins.Demo { }

public static class NPBinding {
    public static VoxelBusters.NativePlugins.GameServices GameServices = new VoxelBusters.NativePlugins.GameServices();
}
