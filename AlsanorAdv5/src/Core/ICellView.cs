namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Marks the view component of a cell in a ScrollRectController's list: the prototype that is
    /// copied for each visible cell and handed to its CellViewController.
    /// </summary>
    public interface ICellView
    {
    }
}
