/*
 * Encodes a sequence of integers as its first value followed by the lengths of the runs of equal
 * consecutive values. AddValue takes one value at a time, and Build closes the open run and
 * returns the encoded list. For example, 5, 5, 7, 7, 7, 5 gives [5, 2, 3, 1].
 */
namespace DartFormulaAI
{
    public class RleSequenceBuilder
    {
        private readonly List<int> _runs          = [];
        private          int       _currentRunLength = 0;
        /// <summary>
        /// Each new value is compared with this one to decide whether the current run grows or a
        /// new run starts.
        /// </summary>
        private          int       _lastValue         = 0;
        private          bool      _isFirst           = true;

        public int StartValue { get; private set; } = 0;

        /// <summary>
        /// The copy carries the open run, so it can be extended or built without touching this
        /// builder.
        /// </summary>
        public RleSequenceBuilder Clone()
        {
            RleSequenceBuilder t = new();
            t.StartValue = StartValue;

            // Copy run‑length data
            t._runs.AddRange(_runs);

            // Copy state variables
            t._lastValue         = _lastValue;
            t._currentRunLength  = _currentRunLength;
            t._isFirst           = _isFirst;
            return t;
        }

        public void AddValue(int value)
        {
            if (_isFirst)
            {
                StartValue        = value;
                _lastValue        = value;
                _currentRunLength = 1;
                _isFirst          = false;
                return;
            }

            if (value == _lastValue)
            {
                _currentRunLength++;
            }
            else
            {
                _runs.Add(_currentRunLength);
                _lastValue        = value;
                _currentRunLength = 1;
            }
        }

        /// <summary>
        /// Call once per builder: Build appends the open run to _runs itself, and with no values
        /// added it returns just [0].
        /// </summary>
        public List<int> Build()
        {
            // Add the final run‑length if we have one
            if (!_isFirst)
            {
                _runs.Add(_currentRunLength);
            }

            var result  = new List<int>();
            result.Add(StartValue);               // first number
            result.AddRange(_runs);               // rest are run lengths
            return result;
        }
    }

}
