/*
 * A modal text-entry panel, built on ImageButton, collects a brush size typed on the keyboard and
 * writes it to World.brushWidth and World.brushHeight when its OK button is clicked. LoadContent
 * creates two child Buttons along the bottom edge and registers them with Game.Components, so it
 * must run before Reopen or Update touch them. Each Update copies the panel's visibility onto the
 * buttons, edits InputText on keyboard changes with a short frame delay, then reads and clears the
 * buttons' WasClicked flags to hide the panel. Draw renders frame strips, the text and a blinking
 * cursor whose timer advances per draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public sealed class ResolutionDialog : ImageButton
{
    /// <summary>
    /// Child components owned by this dialog; Update polls and resets their WasClicked flags.
    /// </summary>
    private Button FileMapOK_Button;
    private Button FileMapCancel_Button;

    /// <summary>
    /// Typed text; new key text is only appended while its length is under 32.
    /// </summary>
    public string InputText;

    private Texture2D Background;
    private Texture2D Background_Bottom;

    /// <summary>
    /// Reset on every visible Update, then overwritten when a button is clicked.
    /// </summary>
    public string StatusText;

    /// <summary>
    /// Keyboard state saved at the end of the previous Update; comparing against it makes a held
    /// key register once instead of every frame.
    /// </summary>
    private KeyboardState keystateO;

    /// <summary>
    /// Frames left before another edit is accepted; counts down once per visible Update and is set
    /// to 3 after each edit.
    /// </summary>
    private int input_Delay;

    /// <summary>
    /// Blink timer and flag, advanced in Draw, so the blink rate follows draw calls rather than
    /// updates.
    /// </summary>
    private int cursor_Delay;
    private bool cursor_On;

    public ResolutionDialog( Game game, MapEditor P1, Vector2 pos )
        : base( game, P1, pos )
    {
        InputText = StringResolver.ResolveString( 647240163 );

        // Width and height used both for button placement and for centring the text in Draw.
        Size = new Vector2( 600, 80 );
    }

    protected override void LoadContent()
    {
        LoadTextures( StringResolver.ResolveString( 647253689 ), StringResolver.ResolveString( 647253689 ) );

        Background = base.Game.Content.Load<Texture2D>( StringResolver.ResolveString( 647253632 ) );
        Background_Bottom = base.Game.Content.Load<Texture2D>( StringResolver.ResolveString( 647253860 ) );

        // OK sits at Position.X + 300 - 224 = Position.X + 76 and Cancel at Position.X + 332, both
        // 32 px above the bottom edge. Positions are fixed at load time, so moving the dialog
        // later leaves the buttons behind.
        FileMapOK_Button = new Button( base.Game, World, new Vector2( Position.X + Size.X / 2 - 192 - 32, Position.Y + Size.Y - 32 ) );
        FileMapOK_Button.Initialize();
        FileMapOK_Button.DrawOrder = base.DrawOrder + 1;
        // A lower UpdateOrder makes the buttons update first, so a click sets WasClicked before
        // this dialog reads it in the same frame; DrawOrder + 1 draws them on top.
        FileMapOK_Button.UpdateOrder = base.UpdateOrder - 1;
        Game.Components.Add( FileMapOK_Button );
        FileMapOK_Button.Text = StringResolver.ResolveString( 647250102 );

        FileMapCancel_Button = new Button( base.Game, World, new Vector2( Position.X + Size.X / 2 + 32, Position.Y + Size.Y - 32 ) );
        FileMapCancel_Button.Initialize();
        FileMapCancel_Button.DrawOrder = base.DrawOrder + 1;
        FileMapCancel_Button.UpdateOrder = base.UpdateOrder - 1;
        Game.Components.Add( FileMapCancel_Button );
        FileMapCancel_Button.Text = StringResolver.ResolveString( 647250111 );
        
        base.LoadContent();
    }

    public void Reopen()
    {
        // Clearing stale clicks before showing stops a leftover click from closing the dialog on
        // its first frame.
        FileMapOK_Button.WasClicked = false;
        FileMapCancel_Button.WasClicked = false;

        Visible = true;        
    }

    public override void Update( GameTime gameTime )
    {
        // Buttons follow the dialog, including the frame in which it hides itself.
        FileMapOK_Button.Visible = Visible;
        FileMapCancel_Button.Visible = Visible;

        if( Visible )
        {
            if( input_Delay > 0 )
            {
                input_Delay--;
            }

            if( Keyboard.GetState() != keystateO )
            {
                KeyboardState key_state = Keyboard.GetState();

                // Typing needs a changed keyboard state, Backspace up, a held key that maps to
                // text, length under 32 and an elapsed delay.
                if( ( !key_state.IsKeyDown( Keys.Back ) && KeyboardTextMapper.GetHeldKeyText() != string.Empty ) && ( InputText.Length < 32 ) && ( input_Delay == 0 ) )
                {
                    string _key_char = StringResolver.ResolveString( 647240163 );

                    // TryGetNewKeyText writes _key_char through its out parameter from the
                    // difference between the current and previous states.
                    KeyboardTextMapper.TryGetNewKeyText( Keyboard.GetState(), keystateO, out _key_char );

                    if( _key_char.Length > 0 )
                    {
                        InputText += _key_char;
                    }
                    // The delay is armed even if no text was produced.
                    input_Delay = 3;
                }	
            }

            KeyboardState keyboardState = Keyboard.GetState();
        
            // Backspace acts only on its press edge, so holding it deletes a single character.
            if( keyboardState.IsKeyDown( Keys.Back ) != keystateO.IsKeyDown( Keys.Back ) )
            {
                if( Keyboard.GetState().IsKeyDown( Keys.Back ) && input_Delay == 0 )
                {
                    if( InputText != null && InputText.Length > 0 )
                    {
                        InputText = InputText.Remove( InputText.Length - 1 );
                        input_Delay = 3;
                    }
                }
            }

            StatusText = StringResolver.ResolveString( 647250092 );

            // The dialog hides on OK whether or not the text parses.
            if( FileMapOK_Button.WasClicked )
            {
                FileMapOK_Button.WasClicked = false;

                StatusText = StringResolver.ResolveString( 647235290 );

                Visible = false;

                // "64" converts directly and sets both sizes to 64; "64x32" makes Convert.ToInt32
                // throw, and the handler splits on the first 'x'.
                try
                {
                    World.brushWidth = Convert.ToInt32( InputText );
                    World.brushHeight = Convert.ToInt32( InputText );
                }
                catch
                {
                    int widthValueEndPosition = InputText.IndexOf( 'x' );

                    if( widthValueEndPosition >= 0 )
                    {
                        // For "64x32" with 'x' at index 2, the first Remove keeps "64" and the
                        // second keeps "32". If either part fails TryParse, both brush sizes keep
                        // their old values.
                        string widthValueString = InputText.Remove( widthValueEndPosition, InputText.Length - widthValueEndPosition );
                        string heightValueString = InputText.Remove( 0, widthValueEndPosition + 1 );
                        int widthValue;
                        int heightValue;

                        if( int.TryParse( widthValueString, out widthValue ) && int.TryParse( heightValueString, out heightValue ) )
                        {
                            World.brushWidth = widthValue;
                            World.brushHeight = heightValue;
                        }
                    }
                }
            }

            if( FileMapCancel_Button.WasClicked )
            {
                FileMapCancel_Button.WasClicked = false;

                StatusText = StringResolver.ResolveString( 647235274 );  

                Visible = false;
            }
        }

        // Saved even while hidden, so a key held when the dialog reopens is not taken as a new
        // press.
        keystateO = Keyboard.GetState();

        base.Update( gameTime );
    }

    public override void Draw( GameTime gameTime )
    {
        base.Draw( gameTime );

        SpriteBatch.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend );

        // Strips 30 px high frame the 80 px body from above and below.
        SpriteBatch.Draw( Background, new Rectangle( (int)Position.X, (int)Position.Y - 30, 600, 30 ), Color.White );
        SpriteBatch.Draw( Background_Bottom, new Rectangle( (int)Position.X, (int)Position.Y + 80, 600, 30 ), Color.White );

        // Text is placed using a measured fixed string rather than InputText, so its left edge
        // stays put as the input grows, and the strips around the line take that string's width.
        Vector2 Bounds = Font.MeasureString( StringResolver.ResolveString( 647250071 ) );

        float XPos = Position.X + ( Size.X / 2 ) - ( Bounds.X / 2 );
        float YPos = Position.Y + 16;

        SpriteBatch.Draw( Background, new Rectangle( (int)XPos, (int)YPos - 10, (int)Bounds.X, 10 ), Color.White );
        SpriteBatch.Draw( Background_Bottom, new Rectangle( (int)XPos, ( (int)YPos ) + (int)Bounds.Y, (int)Bounds.X, 10 ), Color.White );

        // cursor blink
        if( cursor_Delay > 0 )
        {
            cursor_Delay--;
        }

        // The flag flips every 30 draws; cursor_Delay starts at 0, so the first draw turns the
        // cursor on.
        if( cursor_Delay == 0 )
        {
            cursor_On = !cursor_On;
            cursor_Delay = 30;
        }

        if( InputText != null )
        {
            if( !cursor_On )
            {
                SpriteBatch.DrawString( Font, InputText, new Vector2( XPos, YPos ), Color.White );
            }

            if( cursor_On )
            {
                // While cursor_On is set the text is drawn with a resolved suffix appended.
                SpriteBatch.DrawString( Font, InputText + StringResolver.ResolveString( 647250302 ), new Vector2( XPos, YPos ), Color.White );
            }
        }

        SpriteBatch.End();            
    }
}
