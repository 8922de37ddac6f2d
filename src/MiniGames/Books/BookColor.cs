namespace MiniGames.Books
{
    // Colour of a book; books of one colour are joined on the shelf.
    public enum BookColor
    {
        Blue,
        Green,
        Red
    }
}
