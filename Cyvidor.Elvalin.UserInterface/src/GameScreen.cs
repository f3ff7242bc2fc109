/*
 * Base for the screens a ScreenManager stacks. AddControl ties a control to the screen, and
 * LoadContent, UnloadContent, HandleInput and Draw pass on to every control in the order added.
 * Update moves TransitionPosition toward 1 while the screen is exiting or covered, and toward 0
 * otherwise. It sets ScreenState by whether that end is reached. ExitScreen either removes the
 * screen at once or sets IsExiting for the manager to finish.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.UserInterface
{
    /// <summary>
    /// A layer of the screen manager: it slides on and off and holds the controls.
    /// TransitionPosition runs from 1 (off) to 0 (fully on).
    /// </summary>
    public abstract class GameScreen
    {
        protected Vector2 m_position;
        protected Vector2 m_positionWithOffset;

        List<GameControl> m_controls = new List<GameControl>();
        /// <summary>
        /// A new screen starts fully off, so it slides on over TransitionOnTime.
        /// </summary>
        float m_transitionPosition = 1;
        ScreenState m_screenState = ScreenState.TransitionOn;

        public ScreenManager ScreenManager { get; internal set; }
        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        public bool ShowCursor { get; protected set; }
        public bool IsExiting { get; protected set; }

        public virtual Vector2 Position
        {
            get { return m_position; }
        }

        public Vector2 PositionWithOffset
        {
            get { return m_positionWithOffset; }
        }

        public float TransitionPosition
        {
            get { return m_transitionPosition; }
        }

        public ScreenState ScreenState
        {
            get { return m_screenState; }
        }

        public void AddControl(GameControl control)
        {
            // A control added after the screen's LoadContent has run does not get its own
            // LoadContent from the screen.
            control.ParentScreen = this;
            m_controls.Add(control);
        }

        public virtual void LoadContent()
        {
            foreach (GameControl control in m_controls)
                control.LoadContent();
        }

        public virtual void UnloadContent()
        {
            foreach (GameControl control in m_controls)
                control.UnloadContent();
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // otherScreenHasFocus plays no part here; only IsExiting and coveredByOtherScreen
            // choose the direction.
            if (IsExiting || coveredByOtherScreen)
                m_screenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            else
                m_screenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
        }

        // moves the transition position; false once it has reached its end
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // A 16 ms frame with a 500 ms transition moves 0.032, about 32 frames from 1 to 0; a
            // zero time moves the whole way in one update.
            float delta = time == TimeSpan.Zero ? 1 : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            m_transitionPosition = Math.Max(0, Math.Min(m_transitionPosition + delta * direction, 1));
            // The clamp above makes the end exact, so the state becomes Active at 0 going on and
            // Hidden at 1 going off.
            return direction < 0 ? m_transitionPosition > 0 : m_transitionPosition < 1;
        }

        public virtual void HandleInput()
        {
            foreach (GameControl control in m_controls)
                control.HandleInput();
        }

        public virtual void Draw(GameTime gameTime)
        {
            foreach (GameControl control in m_controls)
                control.Draw();
        }

        /// <summary>
        /// Slides the screen off and removes it then; at once when it has no transition off.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }
    }
}
