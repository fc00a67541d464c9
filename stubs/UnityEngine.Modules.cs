// Stand-in for the Unity engine's modules that src/ calls beside the core: UI (UnityEngine.UI), scene
// loading (UnityEngine.SceneManagement), pointer events (UnityEngine.EventSystems) and the social API
// (UnityEngine.Social, a plain stand-in for the games service's sign-in and leaderboards).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => Environment.UserName;

        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated) Console.WriteLine("[games service] signed in as " + userName);
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; internal set; } = new SocialPlatforms.LocalUser();
        internal static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>Keeps each player's best score on the board; refused before sign-in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                if (!boards.ContainsKey(board)) boards[board] = new Dictionary<string, long>();
                Dictionary<string, long> scores = boards[board];
                scores[localUser.userName] = Math.Max(score, scores.TryGetValue(localUser.userName, out long old) ? old : 0);
            }
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in boards)
            {
                Console.WriteLine("[leaderboard " + board.Key + "]");
                int rank = 1;
                foreach (var entry in board.Value.OrderByDescending(e => e.Value))
                    Console.WriteLine("  " + rank++ + ". " + entry.Key + " " + entry.Value);
            }
        }
    }
}
