// Stand-ins for the analytics and push plug-ins, the match-3 kit behind the date scene, and Valdavio's scene list.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        // The business events sent, for a reader of the log.
        public static readonly List<string> Sent = new List<string>();
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Sent.Add(string.Join(";", currency, amount, itemType, itemId, cartType, receipt, signature));
        }
    }
}

public class Pushwoosh : MonoBehaviour { }

namespace GameVanilla.Game.Common
{
    public class PuzzleMatchManager : MonoBehaviour
    {
        public int lastSelectedLevel;
    }
}

namespace GameVanilla.Game.UI
{
    // The match-3 kit's start of a level: adding a level counts up, repeating keeps it.
    public class GameStarter : MonoBehaviour
    {
        public int AddedLevels, RepeatedLevels;
        public void AddLevel() { AddedLevels++; }
        public void RepeatLevel() { RepeatedLevels++; }
    }
}

namespace Valdavio
{
    public enum Scenes { Start = 1 }
}
