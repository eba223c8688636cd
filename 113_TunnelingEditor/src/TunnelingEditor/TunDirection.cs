namespace TunnelingEditor
{
    /// <summary>
    /// FromTo, ToFrom and Both take the implicit values 0, 1 and 2, so default(TunDirection) and
    /// unset fields read as FromTo, not None. None must be assigned explicitly to mark the
    /// direction uninitialised.
    /// </summary>
    public enum TunDirection
    {
        /// <summary>
        /// Triggers made from source (framink start)  
        /// to destination (framinkend)  
        /// will be tunneling, other ones will be bubbling
        /// </summary>
        FromTo,
        /// <summary>
        ///  Triggers made from destination (framinkend)   
        ///  to source (framink start)  
        ///  will be tunneling, other ones will be bubbling
        /// </summary>
        ToFrom,
        /// <summary>
        /// Bubbling in both directions (destination and source) and any trigfered
        /// target that is included in range.  
        /// Tunneling none (apart from packet triggered, see updated Bubbling and tunneling feature document)
        /// </summary>
        Both,
        /// <summary>
        /// Uninitialised.
        /// </summary>
        None = -1,
    }
}
