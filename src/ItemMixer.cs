/*
 * Mixes the colors of the items wired into it. When every connected origin is active, it outputs
 * their average on each channel. Otherwise it falls back to the neutral value 5 on each channel
 * and reports itself inactive. Update computes this color each frame before calling the base
 * update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    /// <summary>
    /// Mixes the colors of up to 3 inputs by averaging them.
    /// </summary>
    class ItemMixer : Item
    {
        public ItemMixer(Vector2 initialPosition) : base(initialPosition)
        {
            //Cargar gráficos correspondientes
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(110 * 1, 0, 100, 100);
            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(110 * 1, 100 * 1, 100, 100);

            R = G = B = 5;
            visibleR = visibleG = visibleB = 5;
            maxConnections = 3;
            activated = true;
        }

        public override void Update()
        {
            active = false;

            // One inactive origin clears the flag and stops the scan. With no connections the loop
            // never runs and active stays false, so the averaging below never divides by a count
            // of zero.
            foreach (Connection connection in connections)
            {
                if (connection.origin.active)
                    active = true;
                else
                {
                    active = false;
                    break;
                }
            }

            if (active)
            {
                R = G = B = 0;

                foreach (Connection connection in connections)
                {
                    //Mezcla aditiva de colores
                    R += connection.origin.R;
                    G += connection.origin.G;
                    B += connection.origin.B;
                }
                //Promedio 
                R /= connections.Count;
                // Example: origins (8,0,0) and (0,8,0) sum to (8,8,0), and dividing by 2 gives
                // (4,4,0).
                G /= connections.Count;
                B /= connections.Count;

            }
            else
            {
                R = G = B = 5;
                active = false;
            }

            base.Update();
        }
    }
}
