/*
 * Converts XNA keyboard state into short strings. TryConvertKeyboardInput reacts only to a key
 * going down: the caller passes this frame's state and last frame's, and only the first pressed
 * key, if it was up last frame, can produce a result, with shift choosing upper-case letters.
 * GetKeyboardInput reads the keyboard itself and reports a held key on every call for as long as
 * it stays down, with no shift handling. Both return an empty string when no matching key is
 * found.
 */
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Holds only static methods and keeps no state, so callers must store the previous
    /// KeyboardState themselves between frames.
    /// </summary>
    class TInputHandler
    {

        /// <summary>
        /// Returns true with a one-character string for letters, digits and space, or the key name
        /// for F1 to F9. Any other key, or no new press, gives false and "".
        /// </summary>
        public static bool TryConvertKeyboardInput(KeyboardState keyboard, KeyboardState oldKeyboard, out string key)
        {
            // Only the first entry of this array is examined. The other keys held at the same time
            // are never read.
            Keys[] pressedKeys = keyboard.GetPressedKeys();

            // Either shift key gives upper case. This affects only the letter cases; digits and
            // space come back the same with or without shift.
            bool shiftDown = keyboard.IsKeyDown(Keys.LeftShift) | keyboard.IsKeyDown(Keys.RightShift);

            // If that first key was already down in oldKeyboard, the call returns false even when
            // another key has just been pressed. This makes a held key produce its character once,
            // not once per frame.
            if (pressedKeys.Length > 0
                && !oldKeyboard.IsKeyDown(pressedKeys[0]))
            {
                var pressedKey = pressedKeys[0];

                // Keys with no case here skip the switch and reach the false return at the end.
                switch (pressedKey)
                {
                    // Alphabet
                    case Keys.A:
                        // Each letter case follows the same pattern: with shift down it returns
                        // the capital, otherwise the lower-case letter. For example, Keys.A gives
                        // "a", and LeftShift with Keys.A gives "A".
                        if (shiftDown) { key = "A"; }
                        else { key = "a"; }
                        return true;

                    case Keys.B:
                        if (shiftDown) { key = "B"; }
                        else { key = "b"; }
                        return true;

                    case Keys.C:
                        if (shiftDown) { key = "C"; }
                        else { key = "c"; }
                        return true;

                    case Keys.D:
                        if (shiftDown) { key = "D"; }
                        else { key = "d"; }
                        return true;

                    case Keys.E:
                        if (shiftDown) { key = "E"; }
                        else { key = "e"; }
                        return true;

                    case Keys.F:
                        if (shiftDown) { key = "F"; }
                        else { key = "f"; }
                        return true;

                    case Keys.G:
                        if (shiftDown) { key = "G"; }
                        else { key = "g"; }
                        return true;

                    case Keys.H:
                        if (shiftDown) { key = "H"; }
                        else { key = "h"; }
                        return true;

                    case Keys.I:
                        if (shiftDown) { key = "I"; }
                        else { key = "i"; }
                        return true;

                    case Keys.J:
                        if (shiftDown) { key = "J"; }
                        else { key = "j"; }
                        return true;

                    case Keys.K:
                        if (shiftDown) { key = "K"; }
                        else { key = "k"; }
                        return true;

                    case Keys.L:
                        if (shiftDown) { key = "L"; }
                        else { key = "l"; }
                        return true;

                    case Keys.M:
                        if (shiftDown) { key = "M"; }
                        else { key = "m"; }
                        return true;

                    case Keys.N:
                        if (shiftDown) { key = "N"; }
                        else { key = "n"; }
                        return true;

                    case Keys.O:
                        if (shiftDown) { key = "O"; }
                        else { key = "o"; }
                        return true;

                    case Keys.P:
                        if (shiftDown) { key = "P"; }
                        else { key = "p"; }
                        return true;

                    case Keys.Q:
                        if (shiftDown) { key = "Q"; }
                        else { key = "q"; }
                        return true;

                    case Keys.R:
                        if (shiftDown) { key = "R"; }
                        else { key = "r"; }
                        return true;

                    case Keys.S:
                        if (shiftDown) { key = "S"; }
                        else { key = "s"; }
                        return true;

                    case Keys.T:
                        if (shiftDown) { key = "T"; }
                        else { key = "t"; }
                        return true;

                    case Keys.U:
                        if (shiftDown) { key = "U"; }
                        else { key = "u"; }
                        return true;

                    case Keys.V:
                        if (shiftDown) { key = "V"; }
                        else { key = "v"; }
                        return true;

                    case Keys.W:
                        if (shiftDown) { key = "W"; }
                        else { key = "w"; }
                        return true;

                    case Keys.X:
                        if (shiftDown) { key = "X"; }
                        else { key = "x"; }
                        return true;

                    case Keys.Y:
                        if (shiftDown) { key = "Y"; }
                        else { key = "y"; }
                        return true;

                    case Keys.Z:
                        if (shiftDown) { key = "Z"; }
                        else { key = "z"; }
                        return true;

                    // Function keys
                    case Keys.F1:
                        // F1 to F9 return their names, two characters long, unlike the single
                        // characters from every other case. A caller that appends key to text
                        // would get "F1" inserted.
                        key = "F1";
                        return true;

                    case Keys.F2:
                        key = "F2";
                        return true;

                    case Keys.F3:
                        key = "F3";
                        return true;

                    case Keys.F4:
                        key = "F4";
                        return true;

                    case Keys.F5:
                        key = "F5";
                        return true;

                    case Keys.F6:
                        key = "F6";
                        return true;

                    case Keys.F7:
                        key = "F7";
                        return true;

                    case Keys.F8:
                        key = "F8";
                        return true;

                    case Keys.F9:
                        key = "F9";
                        return true;

                    // Numpad input
                    case Keys.NumPad0:
                        // Numpad digits map to the same strings as the number row below, so
                        // callers cannot tell the two sources apart.
                        key = "0";
                        return true;

                    case Keys.NumPad1:
                        key = "1";
                        return true;

                    case Keys.NumPad2:
                        key = "2";
                        return true;

                    case Keys.NumPad3:
                        key = "3";
                        return true;

                    case Keys.NumPad4:
                        key = "4";
                        return true;

                    case Keys.NumPad5:
                        key = "5";
                        return true;

                    case Keys.NumPad6:
                        key = "6";
                        return true;

                    case Keys.NumPad7:
                        key = "7";
                        return true;

                    case Keys.NumPad8:
                        key = "8";
                        return true;

                    case Keys.NumPad9:
                        key = "9";
                        return true;

                    // Number row input
                    case Keys.D0:
                        // Number row digits ignore shift and always return the plain digit.
                        key = "0";
                        return true;

                    case Keys.D1:
                        key = "1";
                        return true;

                    case Keys.D2:
                        key = "2";
                        return true;

                    case Keys.D3:
                        key = "3";
                        return true;

                    case Keys.D4:
                        key = "4";
                        return true;

                    case Keys.D5:
                        key = "5";
                        return true;

                    case Keys.D6:
                        key = "6";
                        return true;

                    case Keys.D7:
                        key = "7";
                        return true;

                    case Keys.D8:
                        key = "8";
                        return true;

                    case Keys.D9:
                        key = "9";
                        return true;

                    // SPAAAACE
                    case Keys.Space:
                        // Space is the only non-alphanumeric key that returns a character.
                        key = " ";
                        return true;
                }
            }

            // The out parameter must be assigned on every path before returning, so the no-match
            // path sets it to the empty string.
            key = "";
            return false;
        }

        /// <summary>
        /// Reads the current keyboard state each time it is called, with no previous state to
        /// compare against. Called once per frame, it returns the same key every frame while that
        /// key is held.
        /// </summary>
        public static string GetKeyboardInput()
        {
            // Stays empty when none of the checked keys is down.
            string tString = "";
            KeyboardState k = Keyboard.GetState();

            // The checks run in sequence and each match overwrites tString, so when several keys
            // are down the last match in this order wins. For example, holding A and Up returns
            // "Up".
            if (k.IsKeyDown(Keys.Q)) { tString = "q"; }
            if (k.IsKeyDown(Keys.W)) { tString = "w"; }
            if (k.IsKeyDown(Keys.E)) { tString = "e"; }
            if (k.IsKeyDown(Keys.R)) { tString = "r"; }
            if (k.IsKeyDown(Keys.T)) { tString = "t"; }
            // Letters ignore shift and are always returned in lower case.
            if (k.IsKeyDown(Keys.Z)) { tString = "z"; }
            if (k.IsKeyDown(Keys.U)) { tString = "u"; }
            if (k.IsKeyDown(Keys.I)) { tString = "i"; }
            if (k.IsKeyDown(Keys.O)) { tString = "o"; }
            if (k.IsKeyDown(Keys.P)) { tString = "p"; }

            if (k.IsKeyDown(Keys.A)) { tString = "a"; }
            if (k.IsKeyDown(Keys.S)) { tString = "s"; }
            if (k.IsKeyDown(Keys.D)) { tString = "d"; }
            if (k.IsKeyDown(Keys.F)) { tString = "f"; }
            if (k.IsKeyDown(Keys.G)) { tString = "g"; }
            if (k.IsKeyDown(Keys.H)) { tString = "h"; }
            if (k.IsKeyDown(Keys.J)) { tString = "j"; }
            if (k.IsKeyDown(Keys.K)) { tString = "k"; }
            if (k.IsKeyDown(Keys.L)) { tString = "l"; }

            if (k.IsKeyDown(Keys.Y)) { tString = "y"; }
            if (k.IsKeyDown(Keys.X)) { tString = "x"; }
            if (k.IsKeyDown(Keys.C)) { tString = "c"; }
            if (k.IsKeyDown(Keys.V)) { tString = "v"; }
            if (k.IsKeyDown(Keys.B)) { tString = "b"; }
            if (k.IsKeyDown(Keys.N)) { tString = "n"; }
            if (k.IsKeyDown(Keys.M)) { tString = "m"; }

            if (k.IsKeyDown(Keys.D0)) { tString = "0"; }
            if (k.IsKeyDown(Keys.D1)) { tString = "1"; }
            if (k.IsKeyDown(Keys.D2)) { tString = "2"; }
            if (k.IsKeyDown(Keys.D3)) { tString = "3"; }
            if (k.IsKeyDown(Keys.D4)) { tString = "4"; }
            if (k.IsKeyDown(Keys.D5)) { tString = "5"; }
            if (k.IsKeyDown(Keys.D6)) { tString = "6"; }
            if (k.IsKeyDown(Keys.D7)) { tString = "7"; }
            if (k.IsKeyDown(Keys.D8)) { tString = "8"; }
            if (k.IsKeyDown(Keys.D9)) { tString = "9"; }

            // Arrow keys return their names rather than characters.
            if (k.IsKeyDown(Keys.Up)) { tString = "Up"; }
            if (k.IsKeyDown(Keys.Down)) { tString = "Down"; }
            if (k.IsKeyDown(Keys.Left)) { tString = "Left"; }
            if (k.IsKeyDown(Keys.Right)) { tString = "Right"; }

            // Modifier keys return their names and come after all letters, digits and arrows. So
            // holding LeftShift with A returns "LeftShift", not "a" or "A".
            if (k.IsKeyDown(Keys.RightAlt)) { tString = "RightAlt"; }
            if (k.IsKeyDown(Keys.LeftAlt)) { tString = "LeftAlt"; }
            if (k.IsKeyDown(Keys.RightControl)) { tString = "RightControl"; }
            if (k.IsKeyDown(Keys.LeftControl)) { tString = "LeftControl"; }
            if (k.IsKeyDown(Keys.RightShift)) { tString = "RightShift"; }
            if (k.IsKeyDown(Keys.LeftShift)) { tString = "LeftShift"; }
            if (k.IsKeyDown(Keys.Tab)) { tString = "Tab"; }
            // Space is checked last, so it overrides every other held key and returns " " even
            // with shift or control down.
            if (k.IsKeyDown(Keys.Space)) { tString = " "; }

            // The result is a single key's string, never a combination of several held keys.
            return tString;
        }
    }
}
