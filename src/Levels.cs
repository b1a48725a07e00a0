/*
 * Builds the static data for every level in one pass. Init fills four parallel lists, adding
 * exactly one entry to each list per block, so the same index in startingItems, target,
 * backgroundPosition and background2Position describes one level. Each block builds a fresh list
 * of items at fixed Vector2 positions. It may wire some of those items together with
 * Connection.Establish, then stores the list and pairs it with a Goal holding a three-value
 * integer array. The lists are null until Init runs, and calling Init again replaces all four with
 * newly built objects.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
namespace ColorAssembler
{
    /// <summary>
    /// Holds the level table as static state. Nothing is computed per level: every position, array
    /// and link is written as a literal in Init.
    /// </summary>
    static class Levels
    {
        /// <summary>
        /// One item list per level, in the order the blocks run in Init. Each inner list is its own
        /// List instance, and its items are the same objects that any Connection in that block was
        /// built with.
        /// </summary>
        public static List<List<Item>> startingItems;
        /// <summary>
        /// One Goal per level, at the same index as its startingItems entry. In every block the
        /// goal sits at (1460, 540), and only its three-value array changes.
        /// </summary>
        public static List<Goal> target;
        /// <summary>
        /// Per-level vector stored at the same index as the item list. Every value set here has a y
        /// of 0 and an x between -600 and 0.
        /// </summary>
        public static List<Vector2> backgroundPosition;
        /// <summary>
        /// Second per-level vector. Its y is always 0 and its x runs from -300 to 1300 across the
        /// blocks.
        /// </summary>
        public static List<Vector2> background2Position;
        /// <summary>
        /// Set to true at the start of Init and back to false only after the last block. Any code
        /// that reads it while items, goals and connections are being constructed sees true. If a
        /// constructor or Establish throws, Init exits early and the flag stays true.
        /// </summary>
        public static bool initializing;
        /// <summary>
        /// Rebuilds all four lists from scratch and appends to them in block order. A block's
        /// position in this method, not the number in its region label, decides its index.
        /// </summary>
        public static void Init()
        {
            // Raised before any Item, Goal or Connection is created, so it already holds while
            // they are built.
            initializing = true;
            // New list instances replace any from an earlier call instead of being appended to, so
            // running Init a second time does not duplicate levels.
            startingItems = new List<List<Item>>();
            target = new List<Goal>();
            backgroundPosition = new List<Vector2>();
            background2Position = new List<Vector2>();
            // Reused by every block. Each block assigns a new List before adding to it, so the
            // list already stored for the previous level is left unchanged.
            List<Item> tempItems;

            #region [1]
            // Index 0 holds a single ItemFirstColor with array {8, 0, 0}, the only use of that
            // type in this method. Its goal has the same array, so the one starting item already
            // matches the goal's values.
            tempItems = new List<Item>();
            // Color items take a position and a new three-element int array. Every value written
            // into these arrays in Init lies between 0 and 8.
            tempItems.Add(new ItemFirstColor(new Vector2(460, 540), new int[3] { 8, 0, 0 }));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 8, 0, 0 }));
            // Each block adds the item list, the goal and both vectors exactly once, which keeps
            // the four lists the same length. Dropping any one of these adds would shift every
            // later level's data onto the wrong index.
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(500, 0));
            #endregion
            #region [2]
            // Index 1 has three ItemColor entries that differ only in their second value (6, 8 and
            // 4), against a goal of {0, 8, 0}. There is no mixer and no link.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 240), new int[3] { 0, 6, 0 }));
            tempItems.Add(new ItemColor(new Vector2(660, 540), new int[3] { 0, 8, 0 }));
            tempItems.Add(new ItemColor(new Vector2(860, 840), new int[3] { 0, 4, 0 }));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 0, 8, 0 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-50, 0));
            background2Position.Add(new Vector2(700, 0));
            #endregion
            #region [3]
            // Index 2: the three arrays are rotations of 6, 4, 2. The goal {4, 2, 6} equals the
            // third one, which sits at (860, 840).
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 240), new int[3] { 6, 4, 2 }));
            tempItems.Add(new ItemColor(new Vector2(660, 540), new int[3] { 2, 6, 4 }));
            tempItems.Add(new ItemColor(new Vector2(860, 840), new int[3] { 4, 2, 6 }));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 2, 6 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-50, 0));
            background2Position.Add(new Vector2(700, 0));
            #endregion
            #region [4]
            // Index 3 is the first block with an ItemAddMixer, and both colors start unlinked.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(460, 340), new int[3] { 8, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(460, 740), new int[3] { 0, 8, 0 }));
            // ItemAddMixer, ItemMixer and ItemEqualizer are built from a position alone, with no
            // array.
            tempItems.Add(new ItemAddMixer(new Vector2(960, 540)));
            // Each position of {8, 8, 0} is the sum of the two color arrays at that position: 8 +
            // 0 and 0 + 8.
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 8, 8, 0 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(500, 0));
            #endregion
            #region [5]
            // Index 4: all three ItemColor entries start already linked to the mixer. The
            // Connection objects themselves are not stored in any list here.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 240), new int[3] { 8, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(660, 540), new int[3] { 0, 8, 0 }));
            tempItems.Add(new ItemColor(new Vector2(860, 840), new int[3] { 0, 0, 8 }));
            tempItems.Add(new ItemAddMixer(new Vector2(960, 540)));
            // Links refer to items by their position in tempItems, so index 3 here is the
            // ItemAddMixer added last. Inserting or reordering an Add above these lines would
            // rewire all three links to different items.
            new Connection(tempItems[0], tempItems[3]).Establish(false);
            new Connection(tempItems[1], tempItems[3]).Establish(false);
            new Connection(tempItems[2], tempItems[3]).Establish(false);
            // {8, 0, 8} is the sum of the first and third arrays only; the sum of all three linked
            // arrays would be {8, 8, 8}.
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 8, 0, 8 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-600, 0));
            background2Position.Add(new Vector2(-300, 0));
            #endregion
            #region [6]
            // Index 5: of four colors, the two on the right at x 1160 ({8, 0, 0} and {0, 4, 4})
            // start linked to the mixer at tempItems[4]. The two on the left at x 760 start free.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(1160, 340), new int[3] { 8, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 740), new int[3] { 0, 4, 4 }));
            tempItems.Add(new ItemColor(new Vector2(760, 340), new int[3] { 0, 8, 0 }));
            tempItems.Add(new ItemColor(new Vector2(760, 740), new int[3] { 0, 0, 8 }));
            tempItems.Add(new ItemAddMixer(new Vector2(960, 540)));
            new Connection(tempItems[0], tempItems[4]).Establish(false);
            new Connection(tempItems[1], tempItems[4]).Establish(false);
            // {0, 8, 8} is the sum of the two unlinked arrays, {0, 8, 0} and {0, 0, 8}.
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 0, 8, 8 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-600, 0));
            background2Position.Add(new Vector2(-300, 0));
            #endregion
            #region [7]
            // Index 6 has three colors and a mixer placed left of them at x 460, none linked. The
            // goal {4, 8, 4} differs from every starting array.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(960, 340), new int[3] { 4, 8, 0 }));
            tempItems.Add(new ItemColor(new Vector2(960, 740), new int[3] { 0, 8, 4 }));
            tempItems.Add(new ItemColor(new Vector2(760, 540), new int[3] { 6, 8, 6 }));
            tempItems.Add(new ItemAddMixer(new Vector2(460, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 8, 4 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(100, 0));
            #endregion
            #region [8] 
            // Index 7: tempItems[0], the {4, 2, 8} color at the center, starts linked to the
            // ItemAddMixer at tempItems[3].
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 540), new int[3] { 4, 2, 8 }));
            tempItems.Add(new ItemColor(new Vector2(660, 740), new int[3] { 1, 1, 4 }));
            tempItems.Add(new ItemColor(new Vector2(660, 340), new int[3] { 2, 1, 3 }));
            tempItems.Add(new ItemAddMixer(new Vector2(1160, 540)));
            new Connection(tempItems[0], tempItems[3]).Establish(false);
            // {3, 2, 7} is {1, 1, 4} plus {2, 1, 3}, the two arrays that start unlinked: 1 + 2, 1
            // + 1 and 4 + 3.
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 3, 2, 7 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(200, 0));
            #endregion
            #region [9]
            // Index 8 has five colors and two ItemAddMixer entries at tempItems[5] and [6], with
            // nothing linked at the start. In each position the goal {4, 7, 8} is larger than any
            // single array's value, whose maximums are 2, 3 and 4.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(1160, 540), new int[3] { 2, 1, 2 }));
            tempItems.Add(new ItemColor(new Vector2(560, 840), new int[3] { 2, 2, 0 }));
            tempItems.Add(new ItemColor(new Vector2(560, 240), new int[3] { 1, 1, 4 }));
            tempItems.Add(new ItemColor(new Vector2(960, 840), new int[3] { 0, 3, 2 }));
            tempItems.Add(new ItemColor(new Vector2(960, 240), new int[3] { 1, 1, 2 }));
            tempItems.Add(new ItemAddMixer(new Vector2(360, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(760, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 7, 8 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(300, 0));
            #endregion
            #region [10]
            // Index 9 is the first block using ItemMixer. It has the same second-value-only colors
            // as index 1, reordered as 6, 4, 8, and a goal of {0, 5, 0}, where 5 is the mean of 6
            // and 4.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 240), new int[3] { 0, 6, 0 }));
            tempItems.Add(new ItemColor(new Vector2(660, 540), new int[3] { 0, 4, 0 }));
            tempItems.Add(new ItemColor(new Vector2(860, 840), new int[3] { 0, 8, 0 }));
            tempItems.Add(new ItemMixer(new Vector2(1060, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 0, 5, 0 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(800, 0));
            #endregion
            #region [11]
            // Index 10: the two {4, 0, 0} colors at tempItems[1] and [2] start linked to the
            // ItemMixer at tempItems[4]. The two {0, 0, 8} colors start free.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 740), new int[3] { 0, 0, 8 }));
            tempItems.Add(new ItemColor(new Vector2(960, 640), new int[3] { 4, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(960, 440), new int[3] { 4, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(760, 340), new int[3] { 0, 0, 8 }));
            tempItems.Add(new ItemMixer(new Vector2(660, 540)));
            new Connection(tempItems[1], tempItems[4]).Establish(false);
            new Connection(tempItems[2], tempItems[4]).Establish(false);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 2, 0, 4 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(800, 0));
            #endregion
            #region [12]
            // Index 11 places six colors around an ItemMixer at (760, 540), none linked, against
            // the goal {2, 2, 2}.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 240), new int[3] { 4, 2, 0 }));
            tempItems.Add(new ItemColor(new Vector2(360, 540), new int[3] { 6, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(560, 840), new int[3] { 2, 0, 4 }));
            tempItems.Add(new ItemColor(new Vector2(960, 240), new int[3] { 0, 6, 0 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 540), new int[3] { 0, 4, 2 }));
            tempItems.Add(new ItemColor(new Vector2(960, 840), new int[3] { 0, 0, 6 }));
            tempItems.Add(new ItemMixer(new Vector2(760, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 2, 2, 2 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-50, 0));
            background2Position.Add(new Vector2(700, 0));
            #endregion
            #region [13]
            // Index 12 has four colors and a mixer at x 460, with no starting links.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 740), new int[3] { 1, 4, 6 }));
            tempItems.Add(new ItemColor(new Vector2(960, 440), new int[3] { 2, 3, 5 }));
            tempItems.Add(new ItemColor(new Vector2(960, 640), new int[3] { 1, 4, 3 }));
            tempItems.Add(new ItemColor(new Vector2(760, 340), new int[3] { 0, 1, 7 }));
            tempItems.Add(new ItemMixer(new Vector2(460, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 1, 3, 5 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(500, 0));
            #endregion
            #region [14]
            // Index 13 is the first block with both kinds of mixer: tempItems[3] is an ItemMixer
            // and tempItems[4] an ItemAddMixer.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(960, 740), new int[3] { 1, 3, 8 }));
            tempItems.Add(new ItemColor(new Vector2(960, 340), new int[3] { 3, 1, 8 }));
            tempItems.Add(new ItemColor(new Vector2(760, 540), new int[3] { 1, 1, 8 }));
            tempItems.Add(new ItemMixer(new Vector2(460, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(1060, 540)));
            // The colors at tempItems[0] and [1] start on the ItemAddMixer, and tempItems[2]
            // starts on the ItemMixer. Like every link in the blocks before index 16, these pass
            // false to Establish.
            new Connection(tempItems[0], tempItems[4]).Establish(false);
            new Connection(tempItems[1], tempItems[4]).Establish(false);
            new Connection(tempItems[2], tempItems[3]).Establish(false);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 2, 2, 8 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(1000, 0));
            #endregion
            #region [15]
            // Index 14 uses the same layout as index 13, an ItemMixer at x 460 and an ItemAddMixer
            // at x 1060, but nothing is linked at the start.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 240), new int[3] { 6, 1, 4 }));
            tempItems.Add(new ItemColor(new Vector2(760, 840), new int[3] { 6, 1, 2 }));
            tempItems.Add(new ItemColor(new Vector2(760, 540), new int[3] { 2, 0, 6 }));
            tempItems.Add(new ItemMixer(new Vector2(460, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(1060, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 5, 1, 6 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-400, 0));
            background2Position.Add(new Vector2(800, 0));
            #endregion
            #region [16]
            // Index 15 has four colors whose first two values each total 10 (8 + 2, 6 + 4, 4 + 6,
            // 2 + 8), with two ItemMixer entries placed above and below the center line.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 640), new int[3] { 8, 2, 0 }));
            tempItems.Add(new ItemColor(new Vector2(560, 440), new int[3] { 6, 4, 0 }));
            tempItems.Add(new ItemColor(new Vector2(960, 640), new int[3] { 4, 6, 0 }));
            tempItems.Add(new ItemColor(new Vector2(960, 440), new int[3] { 2, 8, 0 }));
            tempItems.Add(new ItemMixer(new Vector2(760, 740)));
            tempItems.Add(new ItemMixer(new Vector2(760, 340)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 6, 3, 0 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(500, 0));
            #endregion
            #region [17]
            // Index 16 is the first block whose link passes true to Establish. It joins the {4, 1,
            // 1} color at tempItems[2] to the ItemMixer at tempItems[4].
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(1260, 740), new int[3] { 8, 6, 4 }));
            tempItems.Add(new ItemColor(new Vector2(1260, 340), new int[3] { 6, 8, 2 }));
            tempItems.Add(new ItemColor(new Vector2(860, 540), new int[3] { 4, 1, 1 }));
            tempItems.Add(new ItemColor(new Vector2(560, 540), new int[3] { 1, 2, 1 }));
            tempItems.Add(new ItemMixer(new Vector2(1160, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(260, 540)));
            new Connection(tempItems[2], tempItems[4]).Establish(true);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 7, 7, 3 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(1100, 0));
            #endregion
            #region [18]
            // Index 17: the two ItemAddMixer entries at tempItems[5] and [6] both start linked,
            // with true, into the ItemMixer at tempItems[7]. Here mixers link to a mixer rather
            // than a color to a mixer.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 540), new int[3] { 1, 3, 2 }));
            tempItems.Add(new ItemColor(new Vector2(660, 740), new int[3] { 2, 2, 5 }));
            tempItems.Add(new ItemColor(new Vector2(660, 340), new int[3] { 3, 1, 3 }));
            tempItems.Add(new ItemColor(new Vector2(960, 840), new int[3] { 0, 4, 4 }));
            tempItems.Add(new ItemColor(new Vector2(960, 240), new int[3] { 1, 2, 3 }));
            tempItems.Add(new ItemAddMixer(new Vector2(860, 640)));
            tempItems.Add(new ItemAddMixer(new Vector2(860, 440)));
            tempItems.Add(new ItemMixer(new Vector2(1160, 540)));
            new Connection(tempItems[5], tempItems[7]).Establish(true);
            new Connection(tempItems[6], tempItems[7]).Establish(true);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 3, 5, 7 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0));
            #endregion
            #region [19]
            // Index 18 links a chain: the ItemAddMixer at tempItems[6] feeds the ItemMixer at
            // tempItems[7], and that mixer feeds the other ItemAddMixer at tempItems[5]. Argument
            // order matters, since the mixer at [7] is the second argument in one link and the
            // first in the next.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(1060, 640), new int[3] { 5, 2, 3 }));
            tempItems.Add(new ItemColor(new Vector2(460, 740), new int[3] { 0, 3, 0 }));
            tempItems.Add(new ItemColor(new Vector2(360, 540), new int[3] { 1, 0, 3 }));
            tempItems.Add(new ItemColor(new Vector2(1060, 440), new int[3] { 6, 1, 5 }));
            tempItems.Add(new ItemColor(new Vector2(460, 340), new int[3] { 0, 2, 1 }));
            tempItems.Add(new ItemAddMixer(new Vector2(760, 840)));
            tempItems.Add(new ItemAddMixer(new Vector2(760, 240)));
            tempItems.Add(new ItemMixer(new Vector2(760, 540)));
            new Connection(tempItems[6], tempItems[7]).Establish(true);
            new Connection(tempItems[7], tempItems[5]).Establish(true);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 6, 3, 7 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(1300, 0)); 
            #endregion
            #region [20]
            // Index 19: the {6, 6, 2} color at tempItems[4] and the ItemAddMixer at tempItems[6]
            // both start linked into the ItemMixer at tempItems[5].
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 540), new int[3] { 6, 6, 4 }));
            tempItems.Add(new ItemColor(new Vector2(560, 240), new int[3] { 2, 4, 1 }));
            tempItems.Add(new ItemColor(new Vector2(560, 840), new int[3] { 4, 3, 1 }));
            tempItems.Add(new ItemColor(new Vector2(460, 540), new int[3] { 0, 0, 3 }));
            tempItems.Add(new ItemColor(new Vector2(960, 340), new int[3] { 6, 6, 2 }));
            tempItems.Add(new ItemMixer(new Vector2(1160, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(960, 740)));
            new Connection(tempItems[4], tempItems[5]).Establish(true);
            new Connection(tempItems[6], tempItems[5]).Establish(true);
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 4, 2 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(1100, 0));
            #endregion
            #region [21]
            // Index 20 has three ItemMixer entries and four colors, none linked, aiming at {5, 3,
            // 4}.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(660, 840), new int[3] { 8, 0, 0 }));
            tempItems.Add(new ItemColor(new Vector2(460, 640), new int[3] { 0, 4, 0 }));
            tempItems.Add(new ItemColor(new Vector2(460, 440), new int[3] { 0, 0, 8 }));
            tempItems.Add(new ItemColor(new Vector2(660, 240), new int[3] { 6, 6, 6 }));
            tempItems.Add(new ItemMixer(new Vector2(960, 440)));
            tempItems.Add(new ItemMixer(new Vector2(1160, 540)));
            tempItems.Add(new ItemMixer(new Vector2(960, 640)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 5, 3, 4 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-50, 0));
            background2Position.Add(new Vector2(700, 0));
            #endregion
            #region [22]
            // Index 21 is the first block with an ItemEqualizer, placed at (1060, 540). The goal
            // {4, 4, 4} holds the same value in all three positions.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(860, 840), new int[3] { 8, 3, 1 }));
            tempItems.Add(new ItemColor(new Vector2(660, 640), new int[3] { 1, 0, 8 }));
            tempItems.Add(new ItemColor(new Vector2(660, 440), new int[3] { 0, 6, 0 }));
            tempItems.Add(new ItemColor(new Vector2(860, 240), new int[3] { 2, 6, 7 }));
            tempItems.Add(new ItemEqualizer(new Vector2(1060, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 4, 4 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(-50, 0));
            background2Position.Add(new Vector2(700, 0));
            #endregion
            #region [36]
            // This block is added 23rd, so despite its [36] label it is index 22, and the blocks
            // labeled [23] to [27] follow at indexes 23 to 27. Its goal {5, 5, 5} again repeats
            // one value, with two ItemEqualizer entries and an ItemMixer on the board.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 540), new int[3] { 8, 5, 5 }));
            tempItems.Add(new ItemColor(new Vector2(960, 840), new int[3] { 4, 6, 2 }));
            tempItems.Add(new ItemColor(new Vector2(960, 240), new int[3] { 3, 4, 4 }));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 640)));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 440)));
            tempItems.Add(new ItemMixer(new Vector2(1160, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 5, 5, 5 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0)); 
            #endregion
            #region [23]
            // Index 23: all four color arrays have 0 in the second position, yet the goal {3, 1,
            // 5} has 1 there.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 740), new int[3] { 7, 0, 8 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 740), new int[3] { 2, 0, 2 }));
            tempItems.Add(new ItemColor(new Vector2(760, 340), new int[3] { 4, 0, 8 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 340), new int[3] { 3, 0, 5 }));
            tempItems.Add(new ItemMixer(new Vector2(960, 540)));
            tempItems.Add(new ItemEqualizer(new Vector2(460, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 3, 1, 5 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(1100, 0));
            #endregion
            #region [24]
            // Index 24 has two ItemAddMixer entries and a single ItemEqualizer at (1160, 540),
            // closest to the goal, with nothing linked.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 540), new int[3] { 5, 0, 2 }));
            tempItems.Add(new ItemColor(new Vector2(660, 840), new int[3] { 0, 3, 3 }));
            tempItems.Add(new ItemColor(new Vector2(660, 240), new int[3] { 0, 1, 4 }));
            tempItems.Add(new ItemColor(new Vector2(1060, 840), new int[3] { 0, 4, 4 }));
            tempItems.Add(new ItemColor(new Vector2(1060, 240), new int[3] { 0, 4, 2 }));
            tempItems.Add(new ItemAddMixer(new Vector2(860, 640)));
            tempItems.Add(new ItemAddMixer(new Vector2(860, 440)));
            tempItems.Add(new ItemEqualizer(new Vector2(1160, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 4, 8, 6 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0));
            #endregion
            #region [25]
            // Index 25 has two ItemAddMixer and two ItemEqualizer entries with no links. The goal
            // {6, 6, 6} is again one value repeated three times.
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 840), new int[3] { 3, 2, 2 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 840), new int[3] { 4, 0, 1 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 240), new int[3] { 4, 1, 0 }));
            tempItems.Add(new ItemColor(new Vector2(560, 240), new int[3] { 4, 0, 0 }));
            tempItems.Add(new ItemAddMixer(new Vector2(1060, 540)));
            tempItems.Add(new ItemAddMixer(new Vector2(660, 540)));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 740)));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 340)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 6, 6, 6 }));
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0));
            #endregion
            #region [26]
            // Index 26 has six links, the most of any block. Colors 0 and 3 start on the ItemMixer
            // at tempItems[4], and colors 1 and 2 on the ItemMixer at tempItems[5].
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(760, 840), new int[3] { 2, 1, 5 }));
            tempItems.Add(new ItemColor(new Vector2(560, 340), new int[3] { 3, 8, 5 }));
            tempItems.Add(new ItemColor(new Vector2(760, 240), new int[3] { 6, 1, 5 }));
            tempItems.Add(new ItemColor(new Vector2(560, 740), new int[3] { 7, 4, 3 }));
            tempItems.Add(new ItemMixer(new Vector2(860, 640)));
            tempItems.Add(new ItemMixer(new Vector2(860, 440)));
            tempItems.Add(new ItemEqualizer(new Vector2(1160, 540)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 5, 3, 3 }));
            new Connection(tempItems[0], tempItems[4]).Establish(false);
            new Connection(tempItems[3], tempItems[4]).Establish(false);
            new Connection(tempItems[1], tempItems[5]).Establish(false);
            new Connection(tempItems[2], tempItems[5]).Establish(false);
            // The four color links pass false, while these two, which join the mixer at [4] to the
            // equalizer at [6] and the equalizer on to the mixer at [5], pass true.
            new Connection(tempItems[4], tempItems[6]).Establish(true);
            new Connection(tempItems[6], tempItems[5]).Establish(true);
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0));
            #endregion

            #region [27]
            // Index 27, the last entry, has nine items, the largest list in any block. Only the
            // {8, 5, 2} color at tempItems[4] starts linked, with true, to the ItemMixer at
            // tempItems[6].
            tempItems = new List<Item>();
            tempItems.Add(new ItemColor(new Vector2(560, 840), new int[3] { 5, 2, 3 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 840), new int[3] { 3, 3, 1 }));
            tempItems.Add(new ItemColor(new Vector2(1160, 240), new int[3] { 8, 5, 3 }));
            tempItems.Add(new ItemColor(new Vector2(560, 240), new int[3] { 6, 1, 5 }));
            tempItems.Add(new ItemColor(new Vector2(360, 540), new int[3] { 8, 5, 2 }));
            tempItems.Add(new ItemAddMixer(new Vector2(1060, 540)));
            tempItems.Add(new ItemMixer(new Vector2(660, 540)));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 740)));
            tempItems.Add(new ItemEqualizer(new Vector2(860, 340)));
            target.Add(new Goal(new Vector2(1460, 540), new int[3] { 6, 5, 4 }));
            new Connection(tempItems[4], tempItems[6]).Establish(true);
            startingItems.Add(tempItems);
            backgroundPosition.Add(new Vector2(0, 0));
            background2Position.Add(new Vector2(0, 0)); 
            #endregion


            // Lowered only after the last block is added, so while the flag is true the lists may
            // still be partly filled.
            initializing = false;
        }
    }
}
