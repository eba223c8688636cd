namespace Kernel.Helpers
{
    /// <summary>
    /// Interface utilizada para determinar que a instância em questão
    /// é uma instância que representa um usuário em classes do grupo
    /// User, Profile e Administrator.
    /// </summary>
    public interface IPGUserObject
    {
        /// <summary>
        /// Marks children of a user object.
        /// </summary>
        bool IsUserObjectChild { get; set; }
        bool IsUserObject { get; }
    }
}
