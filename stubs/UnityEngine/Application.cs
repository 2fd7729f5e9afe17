// Stand-in for UnityEngine's Application: opening links, quitting, and level loads with no scene files.
using System;

namespace UnityEngine
{
    public static class Application
    {
        // Raised by Quit; the host ends itself on it.
        public static event Action quitting;

        // The phone's browser: the link is written on standard output.
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("open " + url);
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }

        public static AsyncOperation LoadLevelAsync(int index) => Load();

        public static AsyncOperation LoadLevelAsync(string levelName) => Load();

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => Load();

        static AsyncOperation Load()
        {
            AsyncOperation op = new AsyncOperation();
            Engine.loads.Add(op);
            return op;
        }
    }
}
