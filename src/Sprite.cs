/*
 * Holds one texture region with position, rotation, scale and tint, and draws it through the
 * shared GameServices.spriteBatch around its origin. Setting Source or Position recomputes the
 * Size bounds, and setting Source also moves the origin to the region's centre. ChangeContent
 * loads the texture and selects its whole area, so it has to be called before any Draw.
 * GetPixelColor maps a point inside Size back to a texel of the region.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ColorAssembler
{
    class Sprite
    {
        Vector2 position;
        Rectangle size;
        float rotation, scale;
        string assetName;
        Vector2 origin;
        Rectangle source;
        Texture2D texture;
        Color tint;
        ContentManager content;
        public Sprite(ContentManager contentManager)
        {
            content = contentManager;
            position = new Vector2(0, 0);
            scale = 1;
            tint = Color.White;
        }
        public Vector2 Position
        {
            set
            {
                position = value;
                // The top-left corner is position minus half the source size, and the width and
                // height are scaled. For example, a 200x200 source at (960, 540) with scale 1
                // gives (860, 440, 200, 200).
                size = new Rectangle((int)(position.X - source.Width / 2), (int)(position.Y - source.Height / 2), (int)(source.Width * scale), (int)(source.Height * scale));
            }
            get
            {
                return position;
            }
        }
        public Rectangle Size
        {
            get { return size; }
        }
        public float Rotation
        {
            set
            {
                rotation = value;
            }
            get
            {
                return rotation;
            }
        }
        public float Scale
        {
            set
            {
                scale = value;
            }
            get
            {
                return scale;
            }
        }
        public Rectangle Source
        {
            get { return source; }
            set
            {
                source = value;
                size = new Rectangle((int)(position.X - source.Width / 2), (int)(position.Y - source.Height / 2), (int)(source.Width * scale), (int)(source.Height * scale));
                // Integer division means a 201-wide source gets an origin x of 100.
                origin = new Vector2(source.Width /2 , source.Height/2);
            }
        }
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }
        public void ChangeContent(string assetname)
        {
            assetName = assetname;
            texture = content.Load<Texture2D>(assetName);
            // Selects the whole texture, which also resets Size and the origin through the Source
            // setter.
            Source = new Rectangle(0, 0, texture.Width, texture.Height);
        }
        public void Draw()
        {
            // Uses the tint field, which is white as set in the constructor.
            GameServices.spriteBatch.Draw(texture, position, source, tint, rotation, origin, scale, SpriteEffects.None, 0);
        }
        public void Draw(Color tint)
        {
            // The tint given here applies to this call only and leaves the field unchanged.
            GameServices.spriteBatch.Draw(texture, position, source, tint, rotation, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// x and y are screen coordinates inside the bounds, which are mapped onto the source at
        /// any scale. The whole source region is read on every call, so this is costly when called
        /// per frame.
        /// </summary>
        public Color GetPixelColor(int x, int y)
        {
            Color[] colors = new Color[source.Height*source.Width];
            texture.GetData<Color>(0, source, colors, 0, source.Width * source.Height);
            // The column is (x − size.X) scaled from Size width to source width, and the row is
            // found the same way and multiplied by the source width. With a 400-wide Size over a
            // 200-wide source, x − size.X = 100 gives column 50, using integer arithmetic.
            return colors[(x - size.X) * source.Width / size.Width + (y - size.Y) * source.Height / size.Height * source.Width];
        }
    }
}
