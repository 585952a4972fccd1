/*
 * Implements a drop-down selector: a 250 by 31 header that shows DisplayText and, when open, a
 * 139-pixel panel below it listing six entries of ListContent at a time, with a scroll bar once
 * there are more than six. Update opens or closes the panel when the header is clicked and closes
 * it on a press outside header and panel. Draw handles both the rendering and the picking, so row
 * picks, scroll buttons and the drag track only react while Draw runs. Draw stores the left button
 * state in LeftBtn at its end, so checks in the next frame respond only to a fresh press.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_DropDown : GUI_Element
	{
		// Basics
		public string DisplayText;

		// Textures
		private Texture2D DropDownTex, DropDownLine;
		private Texture2D SD_Idle, SD_PointAt;
		private Texture2D SU_Idle, SU_PointAt;
		private Texture2D Ball, BallSel;
		private Texture2D Square;

		// List Accessing
		public int ListSelID;
		/// <summary>
		/// Index of the first row shown. The scroll and drag code keep it between 0 and Count - 6,
		/// so with 10 entries it ranges from 0 to 4.
		/// </summary>
		private int PageStarter;

		// Modifiers
		public int YModif;
		public bool Selected;
		/// <summary>
		/// Set to true when a row is picked; nothing in this class sets it back to false.
		/// </summary>
		public bool Modified;
		List<string> ListContent;

		// Drop
		public bool DisplayDrop;
		/// <summary>
		/// Left button state as of the end of the previous Draw. A pick or scroll counts only if
		/// the button was Released then and is Pressed now.
		/// </summary>
		ButtonState LeftBtn;


		public GUI_DropDown(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
			Size = new Vector2(250, 31);
        }

        public override void Initialize()
        {
			DisplayText = " ";
            base.Initialize();
        }
		protected override void LoadContent()
		{
			LoadTex("Textures\\GUI\\Window\\DropDown",
					"Textures\\GUI\\Window\\DropDown_Lit");

			DropDownTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip");
			DropDownLine = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\DropDown_ListLine");

			SD_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollDown_Idle");
			SD_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollDown_PointedAt");
			SU_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollUp_Idle");
			SU_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollUp_PointedAt");

			Ball = Game.Content.Load<Texture2D>("Textures\\GUI\\Skirmish\\GlassBall");
			BallSel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B_Lit");

			Square = Game.Content.Load<Texture2D>("Textures\\SelSquare");

			// The list is created here, so SetListContent and ClearListContent work only after
			// LoadContent has run.
			ListContent = new List<string>();

			base.LoadContent();
		}
		/// <summary>
		/// Copies the entries, so later changes to the caller's list do not reach the box.
		/// PageStarter is reset to the first entry; ListSelID is not reset.
		/// </summary>
		public void SetListContent(List<string> aListContent)
		{
			ClearListContent();
			PageStarter = 0;
			foreach (string Content in aListContent)
			{
				ListContent.Add(Content);
			}
		}
		public void ClearListContent()
		{
			ListContent.Clear();
		}
		public override void Update(GameTime gameTime)
		{
			if (PointedAt && Clicked)
			{
				Delay = 30;
				// Each click on the header flips the panel. Clicked is cleared so the same click
				// is not handled again.
				DisplayDrop = !DisplayDrop;
				Clicked = false;
			}

			base.Update(gameTime);

			if (DisplayDrop)
			{
				// While the panel is open, PointedAt stays true regardless of what base.Update set
				// from the mouse position.
				PointedAt = true;
			}

			if (DisplayDrop)
			{
				if (Mouse.GetState().LeftButton == ButtonState.Pressed)
				{
					// The hit box is the header plus the 139-pixel panel, so presses on rows or
					// the scroll bar leave the panel open.
					if (aMain.MX < Pos.X
						|| aMain.MX > Pos.X + Size.X
						|| aMain.MY < Pos.Y
						|| aMain.MY > Pos.Y + Size.Y + 139)
					{
						DisplayDrop = false;
					}
				}
			}
		}
        public override void Draw(GameTime gameTime)
		{
			// The local Size holds the measured text, while this.Size is the header box; the text
			// is centred in the header.
			Vector2 Size = Font.MeasureString(DisplayText);
			float X = Pos.X + this.Size.X / 2 - Size.X / 2;
			float Y = Pos.Y + this.Size.Y / 2 - Size.Y / 2;

			int MouseX = aMain.MX;
			int MouseY = aMain.MY;

			base.Draw(gameTime);

			aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
			aMain.spriteBatch.DrawString(Font,
										DisplayText,
										new Vector2(X, Y + 1),
										new Color((int)Alpha, (int)Alpha, (int)Alpha, (int)Alpha));

			if (DisplayDrop)
			{
				// Draw List Box

                aMain.spriteBatch.Draw(DropDownTex, new Rectangle((int)Pos.X, (int)Pos.Y + (int)this.Size.Y, (int)this.Size.X, 139), Color.White);

				int t = 0;
				// Six row slots are checked starting at PageStarter. Slots past the end are
				// skipped, and t counts only the rows actually drawn.
				for(int i = PageStarter; i < PageStarter + 6; i++)
				{
					if (i < ListContent.Count)
					{
						Size = Font.MeasureString(ListContent[i]);
						X = Pos.X + this.Size.X / 2 - Size.X / 2;
						// Each row sits 20 pixels below the one before, with the first row 32
						// pixels below where the header text would be.
						Y = Pos.Y + this.Size.Y / 2 - Size.Y / 2 + 32 + 20 * t;

						// The hover test uses the text's own bounds rather than the full panel
						// width, trimmed by 2 pixels at the top and 6 at the bottom.
						if (MouseX > X && MouseX < X + Size.X
							&& MouseY > Y + 2 && MouseY < Y + Size.Y - 6)
						{
							aMain.spriteBatch.Draw(Square, new Rectangle((int)X - 12, (int)Y + 2, (int)Size.X + 24, (int)Size.Y - 7), Color.SteelBlue);

							if (LeftBtn == ButtonState.Released)
							{
								MouseState M = Mouse.GetState();
								if (M.LeftButton == ButtonState.Pressed)
								{
									ListSelID = i;
									DisplayDrop = false;
									DisplayText = ListContent[i];
									Modified = true;
								}
							}
						}

						aMain.spriteBatch.DrawString(Font,
													ListContent[i],
													new Vector2(X, Y),
													new Color((int)Alpha, (int)Alpha, (int)Alpha, (int)Alpha));
						t++;
					} 
				}

				// The scroll bar is shown only with more than six entries, which also keeps Count
				// - 6 from being zero in the divisions below.
				if (ListContent.Count > 6)
				{
					aMain.spriteBatch.Draw(DropDownLine, new Rectangle((int)Pos.X + (int)this.Size.X - 20, (int)Pos.Y + (int)this.Size.Y, 8, 139), Color.White);

					int ButtonX = (int)Pos.X + (int)this.Size.X - 20;
					int Button1Y = (int)Pos.Y + (int)this.Size.Y;
					int Button2Y = (int)Pos.Y + (int)this.Size.Y + 109;

					aMain.spriteBatch.Draw(SU_Idle, new Rectangle(ButtonX, Button1Y, 20, 30), Color.White);
					if (MouseX > ButtonX && MouseX < ButtonX + 20
						&& MouseY > Button1Y && MouseY < Button1Y + 30)
					{
						aMain.spriteBatch.Draw(SU_PointAt, new Rectangle(ButtonX, Button1Y, 20, 30), Color.White);
						if (LeftBtn == ButtonState.Released)
						{
							MouseState M = Mouse.GetState();
							if (M.LeftButton == ButtonState.Pressed)
							{
								if (PageStarter - 1 >= 0) { PageStarter--; }
							}
						}
					}

					aMain.spriteBatch.Draw(SD_Idle, new Rectangle(ButtonX, Button2Y, 20, 30), Color.White);
					if (MouseX > ButtonX && MouseX < ButtonX + 20
						&& MouseY > Button2Y && MouseY < Button2Y + 30)
					{
						aMain.spriteBatch.Draw(SD_PointAt, new Rectangle(ButtonX, Button2Y, 20, 30), Color.White);
						if (LeftBtn == ButtonState.Released)
						{
							MouseState M = Mouse.GetState();
							if (M.LeftButton == ButtonState.Pressed)
							{
								// Scrolls only while an entry lies below the last visible row.
								// With 10 entries it stops at 4, because 5 + 5 is not below 10.
								if (5 + (PageStarter + 1) < ListContent.Count) { PageStarter++; }
							}
						}
					}

					bool Dragging = false;
					if (MouseX > ButtonX && MouseX < ButtonX + 20
						&& MouseY > Button1Y + 32 && MouseY < Button2Y - 2)
					{
						MouseState M = Mouse.GetState();

						if (M.LeftButton == ButtonState.Pressed)
						{
							Dragging = true;

							// The track starts 32 pixels below the top of the up button, and the
							// drag offset is divided by 59 and scaled to 0..Count-6. With 10
							// entries, an offset of 30 gives 30/59*4 = 2.03, so page 2.
							float DistanceFromY = MouseY - (Button1Y + 32);
							float DistanceFromBoth = DistanceFromY / 59.0f;
							float FittedDistance = ListContent.Count - 6;
							float PositionedPage = DistanceFromBoth * FittedDistance;

							PageStarter = (int)PositionedPage;

							// Offsets past 59 pixels can overshoot the last page; this loop brings
							// PageStarter back to Count - 6.
							while (5 + (PageStarter + 1) > ListContent.Count)
							{
								PageStarter--;
							}

							if (PageStarter < 0) { PageStarter = 0; }
						}
					}

					// The knob is placed PageStarter/(Count - 6) of the way along 59 pixels.
					// PageStarter 2 of 4 gives 0.5, so the knob sits 29 pixels below the top of
					// the track.
					float Percentage = PageStarter * 100;
					Percentage /= ListContent.Count - 6;
					Percentage /= 100.0f;

					int PosDistance = (int)(Percentage * 59.0f);

					if (!Dragging)
					{
					aMain.spriteBatch.Draw(Ball, new Rectangle(ButtonX, Button1Y + 30 + PosDistance, 20, 20), Color.White);
					}
					if (Dragging)
					{
						aMain.spriteBatch.Draw(BallSel, new Rectangle(ButtonX, Button1Y + 30 + PosDistance, 20, 20), Color.White);
					}
				}
			}

			aMain.spriteBatch.End();
			// This runs after all the checks above, so holding the button down does not repeat a
			// pick or a scroll step in later frames.
			LeftBtn = Mouse.GetState().LeftButton;
		}
		
	}
}
