namespace DollmasJuvenileResearch.Model
{
    public partial class Doll
    {
        /// <summary>
        /// The title byte of a doll. Only "none" is known; any other title prints as its number.
        /// </summary>
        public enum Title
        {
            なし = 0
        }
    }
}
