/*
 * Declares one read-write Visible flag for showing or hiding something.
 */
namespace Renraro.AddIn.Office
{
    public interface IRenraroPanelVisibility
    {
        bool Visible { get; set; }
    }
}
