/*
 * Base of the on-screen diagnostic counters: text drawn in Style, tinted with the chosen colour.
 */
using System;
using UnityEngine;

namespace SyroLio.UI.Diagnostics
{
    public enum DiagnosticColor
    {
        White,
        Black
    }

    public abstract class DiagnosticAttribute : Attribute
    {
        protected GUIStyle Style = new GUIStyle();
        protected Color _color = Color.white;

        protected DiagnosticAttribute()
        {
        }

        protected DiagnosticAttribute(DiagnosticColor color)
        {
            _color = color == DiagnosticColor.Black ? Color.black : Color.white;
            Style.normal.textColor = _color;
        }

        public abstract void OnStart();

        public abstract void OnUpdate();
    }
}
