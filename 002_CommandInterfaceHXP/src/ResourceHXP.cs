namespace Pelrevan.HXP
{
    /// <summary>
    /// Marks the assembly that holds the command interface's strings, "Pelrevan.HXP.ResourceHXP".
    /// </summary>
    public class ResourceHXP
    {
    }
}
