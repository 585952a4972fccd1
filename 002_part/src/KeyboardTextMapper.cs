/*
 * Turns keyboard snapshots into text by mapping single Keys values to strings fetched from
 * StringResolver.ResolveString by integer id. The two Try methods are edge-triggered. They compare
 * a current KeyboardState with the caller's previous one and report text only on the frame the
 * first reported key goes down, writing string.Empty and returning false otherwise. GetHeldKeyText
 * instead polls the keyboard itself and reports a key for as long as it is held. The methods keep
 * no state and share many ids, so the same key often yields the same string whichever method reads
 * it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Holds only static methods and no fields, so calls need no instance and their order does not
/// matter; the caller owns the previous-frame snapshot that the Try methods need.
/// </summary>
internal sealed class KeyboardTextMapper
{
	/// <summary>
	/// Reports the string for an X or digit key on the frame it is first pressed. The caller should
	/// pass the state read on the prior update as previous; passing the same snapshot twice makes
	/// every call return false. Top-row and numpad digits resolve the same ids, so D5 and NumPad5
	/// produce identical text.
	/// </summary>
	public static bool TryGetNewKeyText(KeyboardState current, KeyboardState previous, out string text)
	{
		// GetPressedKeys gives every key down in this snapshot, but only its first element is
		// examined below; with no keys down the array is empty and the length check skips straight
		// to the false result.
		Keys[] pressedKeys = current.GetPressedKeys();
		// Edge test: a key still down in previous was already reported, so holding a key yields
		// true once, not every frame. If the first reported key is not listed in the switch, such
		// as a modifier, the call returns false even when X or a digit is also down.
		if (pressedKeys.Length > 0 && !previous.IsKeyDown(pressedKeys[0]))
		{
			switch (pressedKeys[0])
			{
				// X is the only letter handled here; its id matches the unshifted X in
				// TryGetShiftedKeyText and the X entry in GetHeldKeyText.
				case Keys.X:
					text = StringResolver.ResolveString(647234727);
					return true;
				case Keys.NumPad0:
					text = StringResolver.ResolveString(647250278);
					return true;
				case Keys.NumPad1:
					text = StringResolver.ResolveString(647250286);
					return true;
				case Keys.NumPad2:
					text = StringResolver.ResolveString(647250262);
					return true;
				case Keys.NumPad3:
					text = StringResolver.ResolveString(647250270);
					return true;
				case Keys.NumPad4:
					text = StringResolver.ResolveString(647250246);
					return true;
				case Keys.NumPad5:
					text = StringResolver.ResolveString(647250254);
					return true;
				case Keys.NumPad6:
					text = StringResolver.ResolveString(647250230);
					return true;
				case Keys.NumPad7:
					text = StringResolver.ResolveString(647250238);
					return true;
				case Keys.NumPad8:
					text = StringResolver.ResolveString(647250214);
					return true;
				case Keys.NumPad9:
					text = StringResolver.ResolveString(647250222);
					return true;
				// The top-row digits repeat the numpad ids above one for one, D0 pairing with
				// NumPad0 through D9 with NumPad9.
				case Keys.D0:
					text = StringResolver.ResolveString(647250278);
					return true;
				case Keys.D1:
					text = StringResolver.ResolveString(647250286);
					return true;
				case Keys.D2:
					text = StringResolver.ResolveString(647250262);
					return true;
				case Keys.D3:
					text = StringResolver.ResolveString(647250270);
					return true;
				case Keys.D4:
					text = StringResolver.ResolveString(647250246);
					return true;
				case Keys.D5:
					text = StringResolver.ResolveString(647250254);
					return true;
				case Keys.D6:
					text = StringResolver.ResolveString(647250230);
					return true;
				case Keys.D7:
					text = StringResolver.ResolveString(647250238);
					return true;
				case Keys.D8:
					text = StringResolver.ResolveString(647250214);
					return true;
				case Keys.D9:
					text = StringResolver.ResolveString(647250222);
					return true;
			}
		}
		// Reached both when no key qualifies and when the key is unlisted; text is set to
		// string.Empty rather than null, so a caller may append it without a check.
		text = string.Empty;
		return false;
	}
	/// <summary>
	/// Shift-aware counterpart of TryGetNewKeyText covering letters, both digit rows, space and the
	/// Oem punctuation keys; each shift-sensitive key picks one of two ids by whether a shift key
	/// is down in current.
	/// </summary>
	public static bool TryGetShiftedKeyText(KeyboardState current, KeyboardState previous, out string text)
	{
		// As above, only pressedKeys[0] is matched. Shift keys are left out of the array, so they
		// never hide another key that is down in the same snapshot.
		Keys[] pressedKeys = System.Array.FindAll(current.GetPressedKeys(), k => k != Keys.LeftShift && k != Keys.RightShift);
		// Shift is read from current alone, so shift must already be down on the frame the other
		// key goes down to select the shifted id; pressing it afterwards changes nothing. Either
		// shift key counts.
		bool shift = current.IsKeyDown(Keys.LeftShift) || current.IsKeyDown(Keys.RightShift);
		// Same edge test as TryGetNewKeyText; because shift keys were filtered out, pressing or
		// releasing shift on its own never produces text here.
		if (pressedKeys.Length > 0 && !previous.IsKeyDown(pressedKeys[0]))
		{
			switch (pressedKeys[0])
			{
				// Every letter case follows one pattern: shift selects the first id, otherwise the
				// second, and both branches return true. The unshifted ids are the same ones
				// GetHeldKeyText uses for that letter.
				case Keys.A:
					if (shift)
					{
						text = StringResolver.ResolveString(647250198);
					}
					else
					{
						text = StringResolver.ResolveString(647250206);
					}
					return true;
				case Keys.B:
					if (shift)
					{
						text = StringResolver.ResolveString(647250182);
					}
					else
					{
						text = StringResolver.ResolveString(647250190);
					}
					return true;
				case Keys.C:
					if (shift)
					{
						text = StringResolver.ResolveString(647250422);
					}
					else
					{
						text = StringResolver.ResolveString(647250430);
					}
					return true;
				case Keys.D:
					if (shift)
					{
						text = StringResolver.ResolveString(647250406);
					}
					else
					{
						text = StringResolver.ResolveString(647250414);
					}
					return true;
				case Keys.E:
					if (shift)
					{
						text = StringResolver.ResolveString(647250390);
					}
					else
					{
						text = StringResolver.ResolveString(647250398);
					}
					return true;
				case Keys.F:
					if (shift)
					{
						text = StringResolver.ResolveString(647250374);
					}
					else
					{
						text = StringResolver.ResolveString(647250382);
					}
					return true;
				case Keys.G:
					if (shift)
					{
						text = StringResolver.ResolveString(647250358);
					}
					else
					{
						text = StringResolver.ResolveString(647250366);
					}
					return true;
				case Keys.H:
					if (shift)
					{
						text = StringResolver.ResolveString(647250342);
					}
					else
					{
						text = StringResolver.ResolveString(647250350);
					}
					return true;
				case Keys.I:
					if (shift)
					{
						text = StringResolver.ResolveString(647250326);
					}
					else
					{
						text = StringResolver.ResolveString(647250334);
					}
					return true;
				case Keys.J:
					if (shift)
					{
						text = StringResolver.ResolveString(647250310);
					}
					else
					{
						text = StringResolver.ResolveString(647250318);
					}
					return true;
				case Keys.K:
					if (shift)
					{
						text = StringResolver.ResolveString(647250550);
					}
					else
					{
						text = StringResolver.ResolveString(647250558);
					}
					return true;
				case Keys.L:
					if (shift)
					{
						text = StringResolver.ResolveString(647250534);
					}
					else
					{
						text = StringResolver.ResolveString(647250542);
					}
					return true;
				case Keys.M:
					if (shift)
					{
						text = StringResolver.ResolveString(647250518);
					}
					else
					{
						text = StringResolver.ResolveString(647250526);
					}
					return true;
				case Keys.N:
					if (shift)
					{
						text = StringResolver.ResolveString(647250502);
					}
					else
					{
						text = StringResolver.ResolveString(647250510);
					}
					return true;
				case Keys.O:
					if (shift)
					{
						text = StringResolver.ResolveString(647250486);
					}
					else
					{
						text = StringResolver.ResolveString(647250494);
					}
					return true;
				case Keys.P:
					if (shift)
					{
						text = StringResolver.ResolveString(647250470);
					}
					else
					{
						text = StringResolver.ResolveString(647250478);
					}
					return true;
				case Keys.Q:
					if (shift)
					{
						text = StringResolver.ResolveString(647250454);
					}
					else
					{
						text = StringResolver.ResolveString(647250462);
					}
					return true;
				case Keys.R:
					if (shift)
					{
						text = StringResolver.ResolveString(647250438);
					}
					else
					{
						text = StringResolver.ResolveString(647250446);
					}
					return true;
				case Keys.S:
					if (shift)
					{
						text = StringResolver.ResolveString(647250678);
					}
					else
					{
						text = StringResolver.ResolveString(647250686);
					}
					return true;
				case Keys.T:
					if (shift)
					{
						text = StringResolver.ResolveString(647250662);
					}
					else
					{
						text = StringResolver.ResolveString(647250670);
					}
					return true;
				case Keys.U:
					if (shift)
					{
						text = StringResolver.ResolveString(647250646);
					}
					else
					{
						text = StringResolver.ResolveString(647250654);
					}
					return true;
				case Keys.V:
					if (shift)
					{
						text = StringResolver.ResolveString(647250630);
					}
					else
					{
						text = StringResolver.ResolveString(647250638);
					}
					return true;
				case Keys.W:
					if (shift)
					{
						text = StringResolver.ResolveString(647250614);
					}
					else
					{
						text = StringResolver.ResolveString(647250622);
					}
					return true;
				// The unshifted X id is the one TryGetNewKeyText returns for X, so both methods
				// agree on plain X.
				case Keys.X:
					if (shift)
					{
						text = StringResolver.ResolveString(647250598);
					}
					else
					{
						text = StringResolver.ResolveString(647234727);
					}
					return true;
				case Keys.Y:
					if (shift)
					{
						text = StringResolver.ResolveString(647250606);
					}
					else
					{
						text = StringResolver.ResolveString(647250582);
					}
					return true;
				case Keys.Z:
					if (shift)
					{
						text = StringResolver.ResolveString(647250590);
					}
					else
					{
						text = StringResolver.ResolveString(647250566);
					}
					return true;
				// Unshifted top-row digits reuse the ids of TryGetNewKeyText; only the shifted
				// branch brings a new id per digit. For example, shift plus D1 resolves 647250806,
				// while D1 alone resolves 647250286.
				case Keys.D0:
					if (shift)
					{
						text = StringResolver.ResolveString(647250574);
					}
					else
					{
						text = StringResolver.ResolveString(647250278);
					}
					return true;
				case Keys.D1:
					if (shift)
					{
						text = StringResolver.ResolveString(647250806);
					}
					else
					{
						text = StringResolver.ResolveString(647250286);
					}
					return true;
				case Keys.D2:
					if (shift)
					{
						text = StringResolver.ResolveString(647250814);
					}
					else
					{
						text = StringResolver.ResolveString(647250262);
					}
					return true;
				case Keys.D3:
					if (shift)
					{
						text = StringResolver.ResolveString(647250790);
					}
					else
					{
						text = StringResolver.ResolveString(647250270);
					}
					return true;
				case Keys.D4:
					if (shift)
					{
						text = StringResolver.ResolveString(647250798);
					}
					else
					{
						text = StringResolver.ResolveString(647250246);
					}
					return true;
				case Keys.D5:
					if (shift)
					{
						text = StringResolver.ResolveString(647250774);
					}
					else
					{
						text = StringResolver.ResolveString(647250254);
					}
					return true;
				case Keys.D6:
					if (shift)
					{
						text = StringResolver.ResolveString(647250782);
					}
					else
					{
						text = StringResolver.ResolveString(647250230);
					}
					return true;
				case Keys.D7:
					if (shift)
					{
						text = StringResolver.ResolveString(647250758);
					}
					else
					{
						text = StringResolver.ResolveString(647250238);
					}
					return true;
				case Keys.D8:
					if (shift)
					{
						text = StringResolver.ResolveString(647250766);
					}
					else
					{
						text = StringResolver.ResolveString(647250214);
					}
					return true;
				case Keys.D9:
					if (shift)
					{
						text = StringResolver.ResolveString(647250742);
					}
					else
					{
						text = StringResolver.ResolveString(647250222);
					}
					return true;
				// Numpad digits ignore shift and resolve the same id as the matching unshifted
				// top-row digit. For example, NumPad3 gives 647250270 with or without shift held.
				case Keys.NumPad0:
					text = StringResolver.ResolveString(647250278);
					return true;
				case Keys.NumPad1:
					text = StringResolver.ResolveString(647250286);
					return true;
				case Keys.NumPad2:
					text = StringResolver.ResolveString(647250262);
					return true;
				case Keys.NumPad3:
					text = StringResolver.ResolveString(647250270);
					return true;
				case Keys.NumPad4:
					text = StringResolver.ResolveString(647250246);
					return true;
				case Keys.NumPad5:
					text = StringResolver.ResolveString(647250254);
					return true;
				case Keys.NumPad6:
					text = StringResolver.ResolveString(647250230);
					return true;
				case Keys.NumPad7:
					text = StringResolver.ResolveString(647250238);
					return true;
				case Keys.NumPad8:
					text = StringResolver.ResolveString(647250214);
					return true;
				case Keys.NumPad9:
					text = StringResolver.ResolveString(647250222);
					return true;
				// The Oem punctuation keys use the same two-way shift choice as the letters.
				case Keys.OemTilde:
					if (shift)
					{
						text = StringResolver.ResolveString(647250750);
					}
					else
					{
						text = StringResolver.ResolveString(647250726);
					}
					return true;
				case Keys.OemSemicolon:
					if (shift)
					{
						text = StringResolver.ResolveString(647250734);
					}
					else
					{
						text = StringResolver.ResolveString(647250710);
					}
					return true;
				case Keys.OemQuotes:
					if (shift)
					{
						text = StringResolver.ResolveString(647250718);
					}
					else
					{
						text = StringResolver.ResolveString(647250694);
					}
					return true;
				case Keys.OemQuestion:
					if (shift)
					{
						text = StringResolver.ResolveString(647250702);
					}
					else
					{
						text = StringResolver.ResolveString(647250934);
					}
					return true;
				case Keys.OemPlus:
					if (shift)
					{
						text = StringResolver.ResolveString(647250942);
					}
					else
					{
						text = StringResolver.ResolveString(647250918);
					}
					return true;
				case Keys.OemPipe:
					if (shift)
					{
						text = StringResolver.ResolveString(647250302);
					}
					else
					{
						text = StringResolver.ResolveString(647253909);
					}
					return true;
				case Keys.OemPeriod:
					if (shift)
					{
						text = StringResolver.ResolveString(647250926);
					}
					else
					{
						text = StringResolver.ResolveString(647234719);
					}
					return true;
				case Keys.OemOpenBrackets:
					if (shift)
					{
						text = StringResolver.ResolveString(647250902);
					}
					else
					{
						text = StringResolver.ResolveString(647253762);
					}
					return true;
				case Keys.OemCloseBrackets:
					if (shift)
					{
						text = StringResolver.ResolveString(647250910);
					}
					else
					{
						text = StringResolver.ResolveString(647253770);
					}
					return true;
				case Keys.OemMinus:
					if (shift)
					{
						text = StringResolver.ResolveString(647250886);
					}
					else
					{
						text = StringResolver.ResolveString(647253822);
					}
					return true;
				case Keys.OemComma:
					if (shift)
					{
						text = StringResolver.ResolveString(647250894);
					}
					else
					{
						text = StringResolver.ResolveString(647250870);
					}
					return true;
				// Space ignores shift and resolves one id, the same one GetHeldKeyText returns for
				// Space.
				case Keys.Space:
					text = StringResolver.ResolveString(647240163);
					return true;
			}
		}
		// Any key without a case, such as Enter, Back or the function keys, ends here with
		// string.Empty and false.
		text = string.Empty;
		return false;
	}
	/// <summary>
	/// Unlike the Try methods, this reads the keyboard itself through Keyboard.GetState and is
	/// level-triggered. It returns a key's string on every call while that key is held, and
	/// string.Empty when none of the listed keys is down. It also covers arrows, Alt, Control,
	/// Shift and Tab, which the other methods do not, while letters and digits use only their
	/// unshifted ids.
	/// </summary>
	public static string GetHeldKeyText()
	{
		// Starts empty so that a call with no listed key down returns string.Empty rather than
		// null.
		string result = string.Empty;
		// One snapshot is taken for all checks, so every test sees the same moment even if keys
		// change during the call.
		KeyboardState state = Keyboard.GetState();
		// The checks are independent ifs, not else-ifs, so each key found down overwrites result
		// and the last listed key that is down wins. With Q and Space both held, Space's id is
		// returned because Space is tested last.
		if (state.IsKeyDown(Keys.Q))
		{
			result = StringResolver.ResolveString(647250462);
		}
		if (state.IsKeyDown(Keys.W))
		{
			result = StringResolver.ResolveString(647250622);
		}
		if (state.IsKeyDown(Keys.E))
		{
			result = StringResolver.ResolveString(647250398);
		}
		if (state.IsKeyDown(Keys.R))
		{
			result = StringResolver.ResolveString(647250446);
		}
		if (state.IsKeyDown(Keys.T))
		{
			result = StringResolver.ResolveString(647250670);
		}
		if (state.IsKeyDown(Keys.Z))
		{
			result = StringResolver.ResolveString(647250566);
		}
		if (state.IsKeyDown(Keys.U))
		{
			result = StringResolver.ResolveString(647250654);
		}
		if (state.IsKeyDown(Keys.I))
		{
			result = StringResolver.ResolveString(647250334);
		}
		if (state.IsKeyDown(Keys.O))
		{
			result = StringResolver.ResolveString(647250494);
		}
		if (state.IsKeyDown(Keys.P))
		{
			result = StringResolver.ResolveString(647250478);
		}
		if (state.IsKeyDown(Keys.A))
		{
			result = StringResolver.ResolveString(647250206);
		}
		if (state.IsKeyDown(Keys.S))
		{
			result = StringResolver.ResolveString(647250686);
		}
		if (state.IsKeyDown(Keys.D))
		{
			result = StringResolver.ResolveString(647250414);
		}
		if (state.IsKeyDown(Keys.F))
		{
			result = StringResolver.ResolveString(647250382);
		}
		if (state.IsKeyDown(Keys.G))
		{
			result = StringResolver.ResolveString(647250366);
		}
		if (state.IsKeyDown(Keys.H))
		{
			result = StringResolver.ResolveString(647250350);
		}
		if (state.IsKeyDown(Keys.J))
		{
			result = StringResolver.ResolveString(647250318);
		}
		if (state.IsKeyDown(Keys.K))
		{
			result = StringResolver.ResolveString(647250558);
		}
		if (state.IsKeyDown(Keys.L))
		{
			result = StringResolver.ResolveString(647250542);
		}
		if (state.IsKeyDown(Keys.Y))
		{
			result = StringResolver.ResolveString(647250582);
		}
		if (state.IsKeyDown(Keys.X))
		{
			result = StringResolver.ResolveString(647234727);
		}
		if (state.IsKeyDown(Keys.C))
		{
			result = StringResolver.ResolveString(647250430);
		}
		if (state.IsKeyDown(Keys.V))
		{
			result = StringResolver.ResolveString(647250638);
		}
		if (state.IsKeyDown(Keys.B))
		{
			result = StringResolver.ResolveString(647250190);
		}
		if (state.IsKeyDown(Keys.N))
		{
			result = StringResolver.ResolveString(647250510);
		}
		if (state.IsKeyDown(Keys.M))
		{
			result = StringResolver.ResolveString(647250526);
		}
		// Only the top-row digits are tested; numpad keys have no entry, so a held numpad digit
		// leaves result unchanged.
		if (state.IsKeyDown(Keys.D0))
		{
			result = StringResolver.ResolveString(647250278);
		}
		if (state.IsKeyDown(Keys.D1))
		{
			result = StringResolver.ResolveString(647250286);
		}
		if (state.IsKeyDown(Keys.D2))
		{
			result = StringResolver.ResolveString(647250262);
		}
		if (state.IsKeyDown(Keys.D3))
		{
			result = StringResolver.ResolveString(647250270);
		}
		if (state.IsKeyDown(Keys.D4))
		{
			result = StringResolver.ResolveString(647250246);
		}
		if (state.IsKeyDown(Keys.D5))
		{
			result = StringResolver.ResolveString(647250254);
		}
		if (state.IsKeyDown(Keys.D6))
		{
			result = StringResolver.ResolveString(647250230);
		}
		if (state.IsKeyDown(Keys.D7))
		{
			result = StringResolver.ResolveString(647250238);
		}
		if (state.IsKeyDown(Keys.D8))
		{
			result = StringResolver.ResolveString(647250214);
		}
		if (state.IsKeyDown(Keys.D9))
		{
			result = StringResolver.ResolveString(647250222);
		}
		// Arrow keys are tested after letters and digits, so holding an arrow together with a
		// letter returns the arrow's string.
		if (state.IsKeyDown(Keys.Up))
		{
			result = StringResolver.ResolveString(647250878);
		}
		if (state.IsKeyDown(Keys.Down))
		{
			result = StringResolver.ResolveString(647250855);
		}
		if (state.IsKeyDown(Keys.Left))
		{
			result = StringResolver.ResolveString(647250834);
		}
		if (state.IsKeyDown(Keys.Right))
		{
			result = StringResolver.ResolveString(647250845);
		}
		// Modifiers are tested after every character and arrow key, so holding Shift while a
		// letter is down reports the shift string, not the letter. The left and right variants
		// each have their own id.
		if (state.IsKeyDown(Keys.RightAlt))
		{
			result = StringResolver.ResolveString(647250825);
		}
		if (state.IsKeyDown(Keys.LeftAlt))
		{
			result = StringResolver.ResolveString(647251064);
		}
		if (state.IsKeyDown(Keys.RightControl))
		{
			result = StringResolver.ResolveString(647251046);
		}
		if (state.IsKeyDown(Keys.LeftControl))
		{
			result = StringResolver.ResolveString(647251033);
		}
		if (state.IsKeyDown(Keys.RightShift))
		{
			result = StringResolver.ResolveString(647251019);
		}
		if (state.IsKeyDown(Keys.LeftShift))
		{
			result = StringResolver.ResolveString(647251004);
		}
		// Tab and Space are checked last and so override every other key in this method.
		if (state.IsKeyDown(Keys.Tab))
		{
			result = StringResolver.ResolveString(647250988);
		}
		if (state.IsKeyDown(Keys.Space))
		{
			result = StringResolver.ResolveString(647240163);
		}
		// Only one string is ever returned, so keys held at the same time are never combined.
		return result;
	}
}
