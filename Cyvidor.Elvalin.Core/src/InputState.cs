/*
 * Keeps a snapshot of keyboard and mouse in static fields shared by the whole game. Update must
 * run once per frame before the properties are read. It moves the current mouse state into the
 * last state and polls new ones, so the Pressing and Releasing properties detect a change between
 * two consecutive Update calls. Mouse movement is measured against a stored position rather than
 * the last state, so recentring the cursor with SetMousePosition is not counted as movement.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Состояние клавиатуры и мыши, обновляется один раз за кадр
    /// </summary>
    public static class InputState
    {
        private static KeyboardState currentKeyboardState;
        private static MouseState currentMouseState;
        private static MouseState lastMouseState;
        private static Point lastMousePosition;
        private static Point mousePosition;

        public static KeyboardState CurrentKeyboardState
        {
            get { return currentKeyboardState; }
        }

        public static Vector2 CurrentMousePosition
        {
            get { return new Vector2(currentMouseState.X, currentMouseState.Y); }
        }

        /// <summary>
        /// Левая кнопка нажата в этом кадре
        /// </summary>
        public static Boolean LeftButtonPressing
        {
            // True for exactly one Update after the press; while the button is held, the next
            // frames give false.
            get { return currentMouseState.LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Released; }
        }

        /// <summary>
        /// Левая кнопка отпущена в этом кадре
        /// </summary>
        public static Boolean LeftButtonReleasing
        {
            get { return currentMouseState.LeftButton == ButtonState.Released && lastMouseState.LeftButton == ButtonState.Pressed; }
        }

        /// <summary>
        /// Смещение мыши с прошлого кадра или с последнего SetMousePosition
        /// </summary>
        public static Int32 MouseMovementX
        {
            get { return currentMouseState.X - lastMousePosition.X; }
        }

        public static Int32 MouseMovementY
        {
            get { return currentMouseState.Y - lastMousePosition.Y; }
        }

        public static void Update()
        {
            lastMouseState = currentMouseState;
            // The baseline is whatever was stored last, either by the previous Update or by a
            // SetMousePosition call made since.
            lastMousePosition = mousePosition;
            currentKeyboardState = Keyboard.GetState();
            currentMouseState = Mouse.GetState();
            mousePosition = new Point(currentMouseState.X, currentMouseState.Y);
        }

        public static void SetMousePosition(Int32 x, Int32 y)
        {
            Mouse.SetPosition(x, y);
            // Storing the new position makes the next movement relative to it; e.g. after setting
            // (400,300), a cursor read at (410,300) gives MouseMovementX 10.
            mousePosition = new Point(x, y);
        }
    }
}
