/*
 * Options screen where settings are changed by linking items with connections. The constructor
 * builds the items, links the two resolution arrows to the resolution item, and rebuilds the saved
 * windowed flag and volume bits as ready-made connections. Each Update handles picking up,
 * dropping and breaking connections, then reads the settings back out of them: fullscreen holds
 * when the windowed item has no outgoing connection, and each volume is the sum of its connected
 * 1, 2 and 4 items. ApplyGraphicsChanges switches Update into a confirmation mode that keeps the
 * previous settings and restores them on request or once eight seconds pass.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ColorAssembler
{
    class Options
    {
        /// <summary>
        /// True once the panel offset is under one unit on both axes, negative values included. It
        /// is passed twice to each item's Update, and while it is true Draw stops repositioning the
        /// items.
        /// </summary>
        bool Stopped { get { return position.X < 1 && position.Y < 1; } }
        public List<Item> items;
        List<Vector2> supportedResolutions;
        /// <summary>
        /// Index into supportedResolutions, copied into the resolution item on every normal-mode
        /// Update and used by ApplyGraphicsChanges.
        /// </summary>
        public int selectedResolution;
        /// <summary>
        /// Index and fullscreen flag in effect before the last apply; RevertGraphicsChanges
        /// restores both.
        /// </summary>
        int safeResolution;
        public bool fullscreen;
        bool safeFullscreen;
        public Vector2 position;
        SpriteFont font;
        Button back, credits;
        Item dragged;
        ItemResolution resolutionChanger;
        ItemResolutionButton prevResolution, nextResolution;
        ItemFullscreen windowed;

        ItemAudio soundVolume;
        ItemVolume soundVolume1,soundVolume2,soundVolume4;

        ItemAudio musicVolume;
        ItemVolume musicVolume1, musicVolume2, musicVolume4;

        /// <summary>
        /// Pinned at 0.7 during confirmation, then it falls by 0.5 per second, so the dimming
        /// clears in about 1.4 seconds.
        /// </summary>
        float fadeOpacity;

        bool resolutionConfirmation;
        Sprite fade;
        Button confirmResolution;
        Button revertResolution;
        /// <summary>
        /// Countdown in milliseconds, started at 8000 when a change is applied.
        /// </summary>
        float confirmTimer;
        /// <summary>
        /// Eight segments of a countdown ring, with one segment dimming per second of confirmTimer.
        /// </summary>
        List<Sprite> clock;
        public Options()
        {
            // Raised for the whole construction, while the connections that restore saved settings
            // are made, and lowered at the end of the constructor.
            Levels.initializing = true;
            items = new List<Item>();
            font = GameServices.content.Load<SpriteFont>("Info");
            // The panel starts 1080 units below its rest place. This class never changes position
            // again, so Stopped stays false until something else moves the panel to near zero.
            position = new Vector2(0, 1080);
            supportedResolutions = GameInterface.game.supportedResolutions;
            selectedResolution = supportedResolutions.IndexOf(GameServices.resolution);
            back = new Button(new Rectangle(630, 0, 200, 200), position, 700, new Color(0x4D, 0xd5, 0x11));
            // 1.5π radians is three quarters of a turn.
            back.rotation = (float)Math.PI * 1.5f;

            credits = new Button(new Rectangle(1260, 0, 200, 200), position, 700, new Color(0x6f, 0xb7, 0xff));

            confirmResolution = new Button(new Rectangle(840, 0, 200, 200), position, 0, new Color(0x6f, 0xb7, 0xff));
            revertResolution = new Button(new Rectangle(1050, 0, 200, 200), position, 0, new Color(0xff, 0x4D, 0x00));

            clock = new List<Sprite>();

            for (int i = 0; i < 8; i++)
            {
                Sprite s = new Sprite(GameInterface.content);
                s.ChangeContent("Buttons");
                s.Source = new Rectangle(600, 200, 200, 200);
                // i·π/4 gives 0, 45, 90 … 315 degrees, so the eight copies of the same image form
                // a full ring.
                s.Rotation =  (float)Math.PI * i/4f;
                clock.Add(s);
            }

            fade = new Sprite(GameInterface.content);
            fade.ChangeContent("Fade");
            fade.Position = new Vector2(960, 540);

            items.Add(resolutionChanger = new ItemResolution(new Vector2(960, 300)));
            items.Add(prevResolution = new ItemResolutionButton(new Vector2(760, 200),false));
            items.Add(nextResolution = new ItemResolutionButton(new Vector2(1160, 200), true));

            items.Add(windowed = new ItemFullscreen(new Vector2(960, 500)));

            items.Add(soundVolume = new ItemAudio(new Vector2(760, 700),1,false));
            items.Add(soundVolume1 = new ItemVolume(new Vector2(560, 900), 0,1,0));
            items.Add(soundVolume2 = new ItemVolume(new Vector2(460, 700), 0,2,0));
            items.Add(soundVolume4 = new ItemVolume(new Vector2(560, 500), 0, 4, 0));

            items.Add(musicVolume = new ItemAudio(new Vector2(1160, 700),2,true));
            items.Add(musicVolume1 = new ItemVolume(new Vector2(1360, 900), 0, 0, 1));
            items.Add(musicVolume2 = new ItemVolume(new Vector2(1460, 700), 0, 0, 2));
            items.Add(musicVolume4 = new ItemVolume(new Vector2(1360, 500), 0, 0, 4));
            
            // Both arrow buttons are linked to the resolution item from the start.
            new Connection(prevResolution, resolutionChanger).Establish(true);
            new Connection(nextResolution, resolutionChanger).Establish(true);

            resolutionChanger.resolution = selectedResolution;

            fullscreen = GameInterface.fullscreen;

            if (!fullscreen)
            {
                new Connection(windowed, resolutionChanger).Establish(false);
            }

            // Volumes are three-bit values split over the 1, 2 and 4 items. For volume 5: 5 % 2 =
            // 1 links the 1 item, 5 % 4 = 1 skips the 2 item, and 5 / 4 = 1 links the 4 item;
            // CheckVolumes then sums 1 + 4 back to 5. The 4 test holds only for values 4 through
            // 7.
            if (GameInterface.soundVolume % 2 == 1)
            {
                 new Connection(soundVolume1, soundVolume).Establish(false);
            }
            if (GameInterface.soundVolume%4>1)
            {
                new Connection(soundVolume2, soundVolume).Establish(false);

            }
            if (GameInterface.soundVolume / 4 == 1)
            {
                new Connection(soundVolume4, soundVolume).Establish(false);
            }
            if (GameInterface.MusicVolume % 2 == 1)
            {
                new Connection(musicVolume1, musicVolume).Establish(false);
            }
            if (GameInterface.MusicVolume % 4 > 1)
            {
                new Connection(musicVolume2, musicVolume).Establish(false);

            }
            if (GameInterface.MusicVolume / 4 == 1)
            {
                new Connection(musicVolume4, musicVolume).Establish(false);
            }
            soundVolume.UpdateColorImmediately();
            musicVolume.UpdateColorImmediately();

            Levels.initializing = false;
        }
        /// <summary>
        /// The current settings are captured before ChangeGraphics, so they still hold the values
        /// in effect before this apply.
        /// </summary>
        public void ApplyGraphicsChanges()
        {
            safeResolution = supportedResolutions.IndexOf(GameServices.resolution);
            safeFullscreen = GameInterface.fullscreen;
            GameInterface.ChangeGraphics(supportedResolutions[selectedResolution], fullscreen, true, true);
            resolutionConfirmation = true;
            confirmTimer = 8000;
        }
        /// <summary>
        /// Unlike confirmation, reverting does not call SaveSettings.
        /// </summary>
        public void RevertGraphicsChanges()
        {
            GameInterface.ChangeGraphics(supportedResolutions[safeResolution], safeFullscreen, true, true);
        }
        /// <summary>
        /// Both values are cast to byte and written straight to disk through SaveSettings.
        /// </summary>
        private void ChangeVolume(int sound, int music)
        {
            GameInterface.soundVolume = (byte)sound;
            GameInterface.MusicVolume = (byte)music;
            GameInterface.SaveSettings();
        }
        /// <summary>
        /// Rebuilds each volume by adding 1, 2 and 4 for every connected item. It saves only when a
        /// value differs from the stored one, so an unchanged screen does not write settings every
        /// frame.
        /// </summary>
        public void CheckVolumes()
        {
            int soundVal = 0, musicVal = 0;
            if (soundVolume1.outConnection != null)
            {
                soundVal++;
            }
            if (soundVolume2.outConnection != null)
            {
                soundVal += 2;
            }
            if (soundVolume4.outConnection != null)
            {
                soundVal += 4;
            }
            if (musicVolume1.outConnection != null)
            {
                musicVal++;
            }
            if (musicVolume2.outConnection != null)
            {
                musicVal += 2;
            }
            if (musicVolume4.outConnection != null)
            {
                musicVal += 4;
            }
            if (GameInterface.soundVolume != soundVal || GameInterface.MusicVolume != musicVal)
            {
                ChangeVolume(soundVal, musicVal);
            }            
        }
        public void Update()
        {
            // Normal mode handles the buttons and connections. Confirmation mode only runs the
            // timer and the confirm/revert buttons.
            if (!resolutionConfirmation)
            {
                if (back.Update())
                {
                    GameInterface.mainMenu.screen = MainMenu.mode.MAIN;
                }
                if (credits.Update())
                {
                    GameInterface.mainMenu.screen = MainMenu.mode.CREDITS;
                }

                // A press picks up the first focused item in list order. Only when nothing is
                // picked up does it break the first focused outgoing connection, so one press
                // never does both.
                if (MouseController.LeftPress())
                {
                    foreach (Item i in items)
                    {
                        if (i.IsFocused())
                        {
                            i.PickUp();
                            dragged = i;
                            break;
                        }
                    }
                    if (dragged == null)
                    {
                        foreach (Item i in items)
                        {
                            if (i.outConnection != null)
                            {
                                if (i.outConnection.IsFocused())
                                {
                                    i.outConnection.Break();
                                    break;
                                }
                            }
                        }
                    }
                }
                // Release drops whatever is held. dragged is cleared so the next press starts a
                // fresh search.
                if (MouseController.LeftRelease())
                {
                    if (dragged != null)
                    {
                        dragged.Drop();
                        dragged = null;
                    }
                }

                // The foreach casts every element of items to OptionsItem, so each item added to
                // the list must be one.
                foreach (OptionsItem i in items)
                {
                    i.Update(position, Stopped, Stopped);
                }

                resolutionChanger.resolution = selectedResolution;

                // Fullscreen is read back from whether the windowed item currently has an outgoing
                // connection.
                fullscreen = windowed.outConnection == null;
                CheckVolumes();

                if (fadeOpacity > 0)
                {
                    // Fades the dimming left over from a finished confirmation at 0.5 opacity per
                    // second.
                    fadeOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds / 2f;
                }
            }
            else
            {
                fadeOpacity = 0.7f;
                confirmTimer -= (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
                // Confirming keeps the new graphics settings and saves them. Reverting, by button
                // or timeout, restores the captured ones without saving.
                if (confirmResolution.Update())
                {
                    GameInterface.SaveSettings();
                    resolutionConfirmation = false;
                }
                if (revertResolution.Update()||confirmTimer<=0)
                {
                    RevertGraphicsChanges();
                    resolutionConfirmation = false;
                }
            }
        }
        public void Draw()
        {
            // Horizontal offsets are multiplied by aspectRatio, so the buttons keep their place
            // relative to the width.
            back.position = position + new Vector2(150 * GameServices.aspectRatio, 250);
            credits.position = position + new Vector2(150 * GameServices.aspectRatio, 550);
           
            // While the panel slides, each item is placed at panel offset plus its frozenPosition.
            // Once Stopped, items keep their last positions.
            if (!Stopped)
            {
                resolutionChanger.SetPosition(position + resolutionChanger.frozenPosition);
                prevResolution.SetPosition(position + prevResolution.frozenPosition);
                nextResolution.SetPosition(position + nextResolution.frozenPosition);
                windowed.SetPosition(position + windowed.frozenPosition);
                soundVolume.SetPosition(position + soundVolume.frozenPosition);
                soundVolume1.SetPosition(position + soundVolume1.frozenPosition);
                soundVolume2.SetPosition(position + soundVolume2.frozenPosition);
                soundVolume4.SetPosition(position + soundVolume4.frozenPosition);
                musicVolume.SetPosition(position + musicVolume.frozenPosition);
                musicVolume1.SetPosition(position + musicVolume1.frozenPosition);
                musicVolume2.SetPosition(position + musicVolume2.frozenPosition);
                musicVolume4.SetPosition(position + musicVolume4.frozenPosition);
            }
            back.Draw();
            credits.Draw();
            // Drawn in three passes, glares first, then every item, then every connection, so in
            // submission order no glare is drawn over an item.
            foreach (Item i in items)
            {
                i.DrawGlare();
            }
            foreach (Item i in items)
            {
                i.Draw();
            }
            foreach (Item i in items)
            {
                if (i.potentialConnection != null)
                {
                    i.potentialConnection.Draw();
                }
                if (i.outConnection != null)
                {
                    i.outConnection.Draw();
                }
                if (i.dyingConnection != null)
                {
                    i.dyingConnection.Draw();
                }
            }
            // The current batch is ended and restarted with alpha blending for the fade, then
            // restarted again as additive for the buttons and clock. This leaves a batch open, as
            // it was on entry.
            if (resolutionConfirmation)
            {
                // Fading and confirmation mechanism
                GameServices.spriteBatch.End();
                GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
                // All four channels share one value, so the fade darkens and grows more opaque
                // together.
                fade.Draw(new Color(fadeOpacity, fadeOpacity, fadeOpacity, fadeOpacity));
                GameServices.spriteBatch.End();
                GameServices.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
                confirmResolution.position = position + new Vector2(1160 * GameServices.aspectRatio, 600);
                revertResolution.position = position + new Vector2(760 * GameServices.aspectRatio, 600);
                confirmResolution.Draw();
                revertResolution.Draw();

                // Segment i gets brightness (confirmTimer − i·1000)/1000, clamped by Color to 0–1.
                // At 5500 ms, segments 0–4 are at full brightness, segment 5 is at 0.5, and
                // segments 6 and 7 are dark, so one segment goes out each second.
                for (int i = 0;i<8;i++)
                {
                    clock[i].Position = position + new Vector2(760 * GameServices.aspectRatio, 600);
                    float val = (confirmTimer - i * 1000) / 1000f;                        
                    clock[i].Draw(new Color(val, val, val, val));
                }                    
            }
        }
    }
}
