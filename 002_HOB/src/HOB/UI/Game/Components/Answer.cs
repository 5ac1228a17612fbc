/*
 * Observable data for one answer: category, text, correctness, visibility and points.
 */
using UnityEngine;
using SyroLio.Core;

namespace HOB.UI.Game.Components
{
    public class Answer : Observable
    {
        public Configs.Category category;

        public string value;

        public bool isCorrect;

        public bool Show;

        public float Points;
    }
}
