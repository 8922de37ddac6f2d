// The kind of a paper in the paper-sorting game: one value per folder (FolderPositionChanger's three folders).
public enum PaperType
{
    First,
    Second,
    Third
}
