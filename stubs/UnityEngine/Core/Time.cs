// Stand-in for the engine's Time, Application, Screen, Cursor and Debug (UnityEngine), driven by the EngineLoop.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float frameDelta, unscaledDelta;
        internal static bool inFixedStep;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup
        {
            // Unity reads this from a real clock, so it advances even within a frame; this stub
            // only returns the accumulated frame time, so it stays fixed between BeginFrame calls.
            get { return unscaledTime; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            frameDelta = unscaledDelta = time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    public static class Application
    {
        public static bool isEditor
        {
            // Always false in this stub, whereas Unity returns true when the game runs inside the
            // editor's play mode.
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version { get; internal set; } = "1.0";

        public static void Quit()
        {
            // The engine writes PlayerPrefs to disk when the application quits.
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 },
        };

        public static Resolution currentResolution { get; private set; } = new Resolution { width = 1920, height = 1080 };

        public static int width
        {
            get { return currentResolution.width; }
        }

        public static int height
        {
            get { return currentResolution.height; }
        }

        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[Log] " + message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            EngineLoop.ErrorCount++;
            Console.WriteLine("[Error] " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.ErrorCount++;
            Console.WriteLine("[Exception] " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// DrawLine and DrawRay have empty bodies in this stub, whereas Unity draws the line in the
        /// editor's Scene view (and in the Game view when gizmos are shown) for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }
    }
}
