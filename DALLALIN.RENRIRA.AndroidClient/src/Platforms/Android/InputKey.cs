/*
 * Holds one key press as plain data: the Android key code, the text value it produces, and flags
 * for Shift, Caps Lock and function-key state. Every property reads or writes its backing field
 * with no checks, so callers decide how the flags combine with the value.
 */
using Android.Views;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidCommon;
namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android
{
    public class InputKey
    {
        private Keycode _code;
        private string _value;
        /// <summary>
        /// The three flags start false, so a new instance describes an unshifted, non-function key
        /// until a caller sets them.
        /// </summary>
        private bool _isShift = false;
        private bool _isCapsLock = false;
        private bool _isFunctionKey = false;
        public Keycode Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public bool IsShift
        {
            get { return _isShift; }
            set
            {
                _isShift = value;
            }
        }
        public bool IsCapsLock
        {
            get { return _isCapsLock; }
            set
            {
                _isCapsLock = value;
            }
        }
        public bool IsFunctionKey
        {
            get { return _isFunctionKey; }
            set
            {
                _isFunctionKey = value;
            }
        }
    }
}
