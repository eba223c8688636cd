namespace Graphics.Objects
{
    public partial class GCheckBox
    {
        /// <summary>
        /// Order of the check box's properties in the Configuration category of the property
        /// grid (the same places the button gives its expression, format and e-signature).
        /// </summary>
        private enum OrderIndex : short
        {
            Tag = 1,
            Expression = 2,
            Format = 3,
            IsThreeState = 4,
            Esign = 6
        }

        /// <summary>
        /// Fixed places in the property grid shared with the other objects (number of decimals
        /// is 9 everywhere).
        /// </summary>
        private static class AttributeOrder
        {
            public const int Order9 = 9;
        }
    }
}
