namespace Graphics.Objects
{
    public partial class GVideoPlayer
    {
        /// <summary>
        /// Caption of the player's messages: the title of its screen, or the object's name when
        /// the screen has none.
        /// </summary>
        private string GetWindowTitle()
        {
            string title = ParentDocument?.Title?.Expression;
            return string.IsNullOrEmpty(title) ? Name.Text : title;
        }
    }
}
