/*
 * Filters touch callbacks. Nothing is forwarded while handling is false, and move and end events
 * reach their callbacks only after a began event was accepted. A gesture that started while the
 * handler was off is therefore ignored until the next touch begins.
 */
using GameKit;
using LitJson;
using UnityEngine;

namespace GameKit
{
    public class TouchHandler : ITouch,IInput
    {
        public Callback<InputInfo> onBegan;

        public Callback<InputInfo> onMove;

        public Callback<InputInfo> onEnded;

        public bool handling
        {
            get;
            set;
        }

        public void off()
        {
            // Turning off does not clear is_using, so a gesture begun before off resumes
            // forwarding if on is called before that gesture ends.
            handling = false;
        }

        public void on()
        {
            handling = true;
        }

        //use for cancelling
        private bool is_using;
        
        public void touchBegan(InputInfo input)
        {
            if (!handling) {
	            return;
            }

            if (onBegan != null)
            {
                onBegan(input);
            }

            is_using = true;
        }

        public void touchMove(InputInfo input)
        {
            if (!handling) {
	            return;
            }

            if (!is_using)
            {
                return;
            }

            if (onMove != null)
            {
                onMove(input);
            }
        }

        public void touchEnded(InputInfo input)
        {
            if (!handling) {
	            return;
            }

            if (!is_using)
            {
                return;
            }

            if (onEnded != null)
            {
                onEnded(input);
            }

            // Cleared only after onEnded runs, so each accepted gesture delivers one end callback.
            is_using = false;
        }
    }
}
