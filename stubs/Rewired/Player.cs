// Stand-in for the Rewired input manager's Player: plain; reads action values that the host or a
// test sets with SetActionValue, and derives button presses from them and the frame count.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// One player's actions: 1 "Throttle", 2 "Tilt", 5 respawn, 8 menu cancel / back.
    /// </summary>
    public sealed class Player
    {
        private const float DoublePressTime = 0.3f;

        private static readonly Dictionary<string, int> ActionIds = new Dictionary<string, int>
        {
            { "Throttle", 1 },
            { "Tilt", 2 }
        };

        private readonly Dictionary<int, ActionState> _actions = new Dictionary<int, ActionState>();


        /// <summary>
        /// Host/test input: sets an action's value, kept until set again. A change of its button
        /// state (pressed while positive) is seen in the next frame.
        /// </summary>
        public void SetActionValue(int actionId, float value)
        {
            var state = GetState(actionId);
            bool wasPressed = state.Value > 0;
            state.Value = value;
            if (wasPressed == value > 0)
            {
                return;
            }
            state.ChangeFrame = Time.frameCount + 1;
            if (value > 0)
            {
                state.PreviousPressTime = state.PressTime;
                state.PressTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// True while the action's value is positive.
        /// </summary>
        public bool GetButton(int actionId)
        {
            return GetState(actionId).Value > 0;
        }

        /// <summary>
        /// True while the action's value is negative.
        /// </summary>
        public bool GetNegativeButton(int actionId)
        {
            return GetState(actionId).Value < 0;
        }

        /// <summary>
        /// True in the frame in which the action became pressed.
        /// </summary>
        public bool GetButtonDown(int actionId)
        {
            var state = GetState(actionId);
            return state.Value > 0 && state.ChangeFrame == Time.frameCount;
        }

        /// <summary>
        /// True in the frame in which the action was released.
        /// </summary>
        public bool GetButtonUp(int actionId)
        {
            var state = GetState(actionId);
            return state.Value <= 0 && state.ChangeFrame == Time.frameCount;
        }

        /// <summary>
        /// True in the frame of a press that came within 0.3 s of the press before it.
        /// </summary>
        public bool GetButtonDoublePressDown(int actionId)
        {
            var state = GetState(actionId);
            return GetButtonDown(actionId) && state.PressTime - state.PreviousPressTime <= DoublePressTime;
        }

        /// <summary>
        /// The action's value.
        /// </summary>
        public float GetAxis(int actionId)
        {
            return GetState(actionId).Value;
        }

        /// <summary>
        /// The value of the action with this name.
        /// </summary>
        public float GetAxis(string actionName)
        {
            return GetAxis(ActionIds[actionName]);
        }

        /// <summary>
        /// Forgets all input, as when the game starts again.
        /// </summary>
        internal void Clear()
        {
            _actions.Clear();
        }

        private ActionState GetState(int actionId)
        {
            ActionState state;
            if (!_actions.TryGetValue(actionId, out state))
            {
                state = new ActionState();
                _actions.Add(actionId, state);
            }
            return state;
        }

        private sealed class ActionState
        {
            public float Value;
            public int ChangeFrame = -1;
            public float PressTime = float.NegativeInfinity;
            public float PreviousPressTime = float.NegativeInfinity;
        }
    }
}
