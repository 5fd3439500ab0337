namespace Applications.Epu.Datamodel
{
    public interface IGridSquare
    {
        int Id { get; }
    }
}
