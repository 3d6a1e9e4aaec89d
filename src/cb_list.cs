/*
 * Pairs a display string with an integer value, and ToString returns Display, so a list control
 * that shows items through ToString displays that text while code reads Value.
 */
using System;

namespace GrDemo
{
    class cb_list
    {
        private int _value;
        private string _display;

        public cb_list(String display, int value)
        {
            _value = value;
            _display = display;
        }

        public int Value
        {
            get { return _value; }
        }

        public String Display
        {
            get { return _display; }
            set { _display = value; }
        }

        override public String ToString()
        {
            return this.Display;
        }
    }
}
