// Stand-in for XNA Framework 3.1: keyboard and mouse, fed by the input script read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// XNA's Keys has many more members; this stub defines only these, with the same numeric
    /// values.
    /// </summary>
    public enum Keys
    {
        None = 0, Enter = 13, Escape = 27, Space = 32, Left = 37, Up = 38, Right = 39, Down = 40,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly Keys[] down;

        internal KeyboardState(Keys[] down) { this.down = down; }

        public bool IsKeyDown(Keys key) { return down != null && Array.IndexOf(down, key) >= 0; }
    }

    /// <summary>
    /// Only X, Y and the left button exist here; XNA's MouseState also has the right and middle
    /// buttons and the scroll wheel.
    /// </summary>
    public struct MouseState
    {
        internal MouseState(int x, int y, ButtonState leftButton)
        {
            X = x;
            Y = y;
            LeftButton = leftButton;
        }

        public int X { get; }
        public int Y { get; }
        public ButtonState LeftButton { get; }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState() { return new KeyboardState(InputScript.Keys.ToArray()); }
    }

    public static class Mouse
    {
        public static MouseState GetState() { return new MouseState(InputScript.X, InputScript.Y, InputScript.Left); }

        /// <summary>
        /// Only the scripted position changes here, and the next GetState reports it; XNA moves the
        /// real cursor.
        /// </summary>
        public static void SetPosition(int x, int y)
        {
            InputScript.X = x;
            InputScript.Y = y;
        }
    }

    // The input script: one command a line (mouse X Y, press, release, keydown K, keyup K, wait N, screen, close).
    static class InputScript
    {
        internal static int X, Y;
        internal static ButtonState Left;
        internal static readonly HashSet<Keys> Keys = new HashSet<Keys>();

        // Reads one line and returns the number of frames it asks to run.
        internal static int ReadCommand(Game game)
        {
            string line = Console.In.ReadLine();
            if (line == null)
            {
                game.Exit();
                return 0;
            }
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Keys key;
            switch (w.Length == 0 ? "" : w[0])
            {
                case "mouse":
                    if (w.Length > 2)
                    {
                        X = Int(w[1]);
                        Y = Int(w[2]);
                    }
                    break;
                case "press": Left = ButtonState.Pressed; break;
                case "release": Left = ButtonState.Released; break;
                case "keydown": if (w.Length > 1 && Enum.TryParse(w[1], true, out key)) Keys.Add(key); break;
                case "keyup": if (w.Length > 1 && Enum.TryParse(w[1], true, out key)) Keys.Remove(key); break;
                case "wait": return w.Length > 1 ? Math.Max(0, Int(w[1])) : 0;
                case "screen": PrintScreen(game); break;
                case "close": game.Exit(); break;
            }
            return 0;
        }

        static int Int(string s)
        {
            int value;
            int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        static void PrintScreen(Game game)
        {
            Console.Out.WriteLine("screen");
            if (game.GraphicsDevice != null)
                foreach (string item in game.GraphicsDevice.LastFrame) Console.Out.WriteLine(item);
            Console.Out.Flush();
        }
    }
}
