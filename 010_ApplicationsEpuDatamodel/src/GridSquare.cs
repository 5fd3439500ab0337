namespace Applications.Epu.Datamodel
{
    public class GridSquare : IGridSquare
    {
        public int Id { get; set; }
    }
}
