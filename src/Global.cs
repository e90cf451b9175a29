using EasyStorage;

namespace Cubicule
{
    /// <summary>
    /// What every screen shares: the save device and where the save is kept on it.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// The save device, set by the Game when it starts.
        /// </summary>
        public static SaveDevice SaveDevice;

        public const string containerName = "Saves";

        /// <summary>
        /// The file that holds the save: one line, written by SaveGame.toNumbers.
        /// </summary>
        public const string fileName_options = "Options.txt";
    }
}
