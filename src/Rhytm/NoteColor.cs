namespace Rhytm
{
    // Colour of a note and of a wave cell; the value is the index into their colour lists
    // (LineCell backgrounds and fills, NoteFlying colors).
    public enum NoteColor
    {
        Red = 0,
        Green = 1,
        Blue = 2
    }
}
