// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: sign-in, presence and trial, with only the members that the game calls. The game
// is not bought, so it always runs as the trial; one local profile is signed in as player one.
// Only the tests change either, through the internal setters.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// True while the game is not bought.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;
    }

    public enum LogicalGamerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public static class LogicalGamer
    {
        /// <summary>
        /// The pad of each logical gamer: logical gamer one plays on pad one, and so on.
        /// </summary>
        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            return (PlayerIndex)(int)index;
        }
    }

    public enum GamerPresenceMode
    {
        DifficultyEasy,
        DifficultyMedium,
        DifficultyHard
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    /// <summary>
    /// The profile signed in on each pad, or null where nobody is.
    /// </summary>
    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = { new SignedInGamer(), null, null, null };

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }
}
