/*
 * Fades the fore color of a fixed set of Windows Forms controls over a number of timer ticks. It
 * either changes only the alpha of the first control's color or moves between two opaque colors.
 * Each Fade method resets the step state, paints the start color at once and starts the timer.
 * Each tick then interpolates linearly toward the end color and stops the timer after the last
 * step. A new fade started during a running one reuses the same timer and state, so it replaces
 * the old fade.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public class HybridFadeHelper
    {
        private readonly Timer _timer;
        private readonly List<Control> _controls;
        private int _steps;
        private int _currentStep;
        private Color _startColor;
        private Color _endColor;
        private bool _useAlpha;

        /// <summary>
        /// Initializes the helper with a list of controls and a tick interval.
        /// </summary>
        public HybridFadeHelper(IEnumerable<Control> controls, int intervalMs = 50)
        {
            // Copies the given controls, so ones added to the source sequence later are not faded.
            _controls = new List<Control>(controls);
            _timer = new Timer { Interval = intervalMs };
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Starts a fade of the alpha channel of the first control's fore color.
        /// </summary>
        public void FadeAlpha(int startAlpha, int endAlpha, int steps)
        {
            _useAlpha = true;
            // Steps below 1 become 1, so the tick's division never divides by zero.
            _steps = Math.Max(1, steps);
            _currentStep = 0;

            // With no controls there is no base color, so the timer is not started.
            if (_controls.Count == 0) return;

            var baseColor = _controls[0].ForeColor;
            _startColor = Color.FromArgb(startAlpha, baseColor.R, baseColor.G, baseColor.B);
            _endColor = Color.FromArgb(endAlpha, baseColor.R, baseColor.G, baseColor.B);

            ApplyColor(_startColor);
            _timer.Start();
        }

        public void FadeBrightness(Color startColor, Color endColor, int steps)
        {
            _useAlpha = false;
            _steps = Math.Max(1, steps);
            _currentStep = 0;

            // Alpha is forced to 255 so that only the RGB channels change.
            _startColor = Color.FromArgb(255, startColor.R, startColor.G, startColor.B);
            _endColor = Color.FromArgb(255, endColor.R, endColor.G, endColor.B);

            ApplyColor(_startColor);
            _timer.Start();
        }

        /// <summary>
        /// Timer tick event that updates the color and ends when done.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            _currentStep++;
            // t runs from 1/_steps up to 1. For example, with 4 steps and red going from 0 to 200,
            // the ticks give 50, 100, 150, 200.
            float t = (float)_currentStep / _steps;

            int r = (int)(_startColor.R + (_endColor.R - _startColor.R) * t);
            int g = (int)(_startColor.G + (_endColor.G - _startColor.G) * t);
            int b = (int)(_startColor.B + (_endColor.B - _startColor.B) * t);
            // In alpha mode the start and end RGB are equal, so only alpha moves.
            int a = _useAlpha ? (int)(_startColor.A + (_endColor.A - _startColor.A) * t) : 255;

            ApplyColor(Color.FromArgb(a, r, g, b));

            if (_currentStep >= _steps)
                _timer.Stop();
        }

        /// <summary>
        /// Applies a color to all controls and refreshes them.
        /// </summary>
        private void ApplyColor(Color color)
        {
            foreach (var control in _controls)
            {
                control.ForeColor = color;
                control.Refresh();
            }
        }
    }
}
