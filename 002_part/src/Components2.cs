/*
 * ModelEntry only groups public fields with defaults and has no logic. TooltipButton is an
 * ImageButton that draws an icon inside its 70 by 53 area, lifts that icon along a sine curve
 * while hovered, and pulses its alpha over a highlight texture while IsSelected is set. Update
 * moves Position and Draw reads it. _mImage is set only by LoadIcon, and Draw draws it in both
 * states. DrawTooltip runs last in Draw, in its own sprite batch, so the tooltip is drawn after
 * the icon.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;

public sealed class ModelEntry
{
    public Model Model;
    public Matrix World;
    public int Priority;
    public int LodLevel;
    public int Layer;

    public BoundingSphere Bounds;
    public float Scale = 0.0f;
    public int SceneIndex = 0;

    public SceneObject Node;
    public Vector3 Position;

    public ModelEntry()
    {
    }
}

/// <summary>
/// This class implements a simple button that shows an image and a tooltip.
/// </summary>
public sealed class TooltipButton : ImageButton
{
    private Texture2D _mImage; //<image to draw.
    private Texture2D _mPixel;
    public Texture2D TooltipBackground;
    /// <summary>
    /// Baseline for the bounce: Update sets Position.Y to this value plus ten times the sine of
    /// _mBouncePhase.
    /// </summary>
    private float _mInitialYPosition; //<where the image was at first when placed.
    public bool HasIcon; //<whether or not an image was supplied.
    /// <summary>
    /// Starts at 0 and moves by 0.1 per Update: down while hovered, back up while not.
    /// </summary>
    private float _mBouncePhase; //<used for smooth sinusoidal movement.
    public bool AnimateBounce;
    public bool IsSelected; //<whether or not this button is "selected"
    private bool _mFadingOut;
    private byte _mPulseAlpha;
    public String TooltipText;

    public TooltipButton(Game game, MapEditor Parent, Vector2 POS, String name) : base(game, Parent, POS)
    {
        this.Size = new Vector2(70, 53);
        //--We want to adjust the image back to where it once was after sinusoidal movement. Saving this position makes it easier to achieve.
        _mInitialYPosition = POS.Y;
        AnimateBounce = false;

        TooltipText = name;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Call this function to supply this button with an image.
    /// </summary>
    /// <param name="texture">Path to texture</param>
    public void LoadIcon(String texture)
    {
        _mImage = Game.Content.Load<Texture2D>(texture);
        HasIcon = true;
    }

    protected override void LoadContent()
    {
        LoadTextures(StringResolver.ResolveString(647253896), StringResolver.ResolveString(647249963));
        _mPixel = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647250163));
        TooltipBackground = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647250132));

        Font = Game.Content.Load<SpriteFont>(StringResolver.ResolveString(647253835));

        base.LoadContent();
    }

    public override void Update(GameTime gameTime)
    {
        //--If we want to move the image sinusoidally.
        if (AnimateBounce)
        {
            // Screen Y grows downward, so a negative sine lifts the icon. From phase 0 the first
            // step raises it about 1 pixel (10 * sin(-0.1)). It stops after ten steps at phase
            // -1.0, about 8.4 pixels up, the first value past the 8-pixel limit.
            if (IsHovered && Position.Y > _mInitialYPosition - 8)
            {
                _mBouncePhase -= 0.1f;
                Position.Y = _mInitialYPosition + (float)Math.Sin(_mBouncePhase) * 10f;
            }
            // Unhovered, the phase steps back toward 0, so the icon returns along the same curve
            // until Position.Y is no longer above the saved value.
            if (!IsHovered && Position.Y < _mInitialYPosition)
            {
                _mBouncePhase += 0.1f;
                Position.Y = _mInitialYPosition + (float)Math.Sin(_mBouncePhase) * 10f;
            }
        }

        base.Update(gameTime);
    }

    /// <summary>
    /// This function creates a tooltip which tells the user what this TooltipButton instance represents.
    /// </summary>
    public void DrawTooltip()
    {
        // Text is measured so the background can pad it by 12 pixels on each side and 6 above and
        // below. The black copy is drawn one pixel right and down of the white one as a shadow.
        if (IsHovered && TooltipText != StringResolver.ResolveString(647253917))
        {
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            Vector2 vector2_1 = Font.MeasureString(TooltipText);
            MouseState mouseState = Mouse.GetState();

            // Example: with the mouse at X 900, text 150 wide and a 1024-wide viewport, 900 + 5 +
            // 150 + 24 = 1079 is not below 1024, so the left-side branch below runs instead.
            if (mouseState.X + 5 + vector2_1.X + 24f < this.GraphicsDevice.Viewport.Width)
            {
                SpriteBatch.Draw(TooltipBackground, new Rectangle(Mouse.GetState().X + 5, Mouse.GetState().Y + 5, (int)vector2_1.X + 24, (int)vector2_1.Y + 12), Color.White);
                SpriteBatch.DrawString(Font, TooltipText, new Vector2((float)(Mouse.GetState().X + 5 + 13), (float)(Mouse.GetState().Y + 5 + 7)), Color.Black);
                SpriteBatch.DrawString(Font, TooltipText, new Vector2((float)(Mouse.GetState().X + 5 + 12), (float)(Mouse.GetState().Y + 5 + 6)), Color.White);
            }
            MouseState mouseState2 = Mouse.GetState();
            // Left placement puts the background's right edge at the mouse X, for example spanning
            // 726 to 900.
            if (mouseState2.X + 5 + vector2_1.X + 24f >= this.GraphicsDevice.Viewport.Width)
            {
                SpriteBatch.Draw(TooltipBackground, new Rectangle(Mouse.GetState().X - (int)vector2_1.X - 24, Mouse.GetState().Y + 5, (int)vector2_1.X + 24, (int)vector2_1.Y + 12), Color.White);
                SpriteBatch.DrawString(Font, TooltipText, new Vector2((float)Mouse.GetState().X - vector2_1.X - 24f + 13f, (float)(Mouse.GetState().Y + 5 + 7)), Color.Black);
                SpriteBatch.DrawString(Font, TooltipText, new Vector2((float)Mouse.GetState().X - vector2_1.X - 24f + 12f, (float)(Mouse.GetState().Y + 5 + 6)), Color.White);
            }

            SpriteBatch.End();
        }
    }

    public override void Draw(GameTime gameTime)
    {
        base.Draw(gameTime);

        SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

        if (!IsSelected)
        {
            // For Size 70 by 53 the icon is a 43 by 43 square (53 - 10), offset 5 + (int)(35 -
            // 26.5) = 13 in X and 5 in Y.
            SpriteBatch.Draw(_mImage, new Rectangle((int)Position.X + 5 + (int)(this.Size.X / 2f - this.Size.Y / 2f), (int)Position.Y + 5, (int)(this.Size.Y - 10f), (int)(this.Size.Y - 10f)), Color.White);
        }
        if (IsSelected)
        {
            SpriteBatch.Draw(_mPixel, new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y), Color.White);

            // Both checks run in one call. When fading out reaches 5, the flag flips and the same
            // call adds 5 back. From 0 the alpha climbs to 250, then cycles down to 10 and up
            // again, one step per Draw.
            if (_mFadingOut == true)
            {
                _mPulseAlpha -= 5;
                if (_mPulseAlpha <= 5)
                {
                    _mFadingOut = false;
                }
            }
            if (_mFadingOut == false)
            {
                _mPulseAlpha += 5;
                if (_mPulseAlpha >= 250)
                {
                    _mFadingOut = true;
                }
            }

            SpriteBatch.Draw(_mImage, new Rectangle((int)Position.X + 5 + (int)(this.Size.X / 2f - this.Size.Y / 2f), (int)Position.Y + 5, (int)(this.Size.Y - 10f), (int)(this.Size.Y - 10f)), new Color(255, 255, 255, (int)_mPulseAlpha));
        }

        SpriteBatch.End();

        DrawTooltip();
    }
}
