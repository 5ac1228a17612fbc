/*
 * Measures frame rate for a diagnostic display. OnStart marks the start of a window, and OnUpdate
 * counts frames until more than one second of Time.timeSinceLevelLoad has passed, then recolours
 * the inherited Style. ToString reports the last count scaled by Time.timeScale.
 */
using UnityEngine;

namespace SyroLio.UI.Diagnostics
{
    public sealed class FPSCounterAttribute : DiagnosticAttribute    
    {
        float timeA;
        int fps, lastFPS;
    
        public FPSCounterAttribute ()
        {
            
        }
        public FPSCounterAttribute (DiagnosticColor color)
            : base (color)
        {
        }

        public override void OnStart ()
        {
            timeA = Time.timeSinceLevelLoad;
        }

        public override string ToString ()
        {
            return string.Format ("FPS:{0}", lastFPS*Time.timeScale);
        }

        public override void OnUpdate ()
        {
            if (Time.timeSinceLevelLoad - timeA <= 1)
            {
                fps++;
            }
            else
            {
                // The frame that closes the window is counted as well, so 59 counted frames plus
                // the crossing frame give lastFPS 60.
                lastFPS = fps + 1;
                timeA=Time.timeSinceLevelLoad;
                fps = 0;
            }
            // With 60 frames at a timeScale of 0.5, the scaled value is 30, which is not above 30,
            // so the text turns red.
            if (lastFPS*Time.timeScale > 30)
            {
                Style.normal.textColor=_color;
            }
            else 
            {
                Style.normal.textColor=Color.red;
            }
        }
    }
}
