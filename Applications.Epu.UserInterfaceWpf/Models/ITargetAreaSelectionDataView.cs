namespace Applications.Epu.UserInterfaceWpf.Models
{
    /// <summary>What the hole selection screen shows.</summary>
    public interface ITargetAreaSelectionDataView
    {
        /// <summary>
        /// This is read after each data view change to tell whether the square has an image.
        /// </summary>
        IGridSquareData CurrentGridSquareData { get; }
    }
}
