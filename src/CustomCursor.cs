using UnityEngine;

public class CustomCursor : MonoBehaviour
{
    public Texture2D gameCursor;
    public Texture2D menuCursor;

    // Start is called before the first frame update
    void Start()
    {
        changeToMenuCursor(false);
    }

    /// <summary>
    /// The menu cursor for end screens and menus, the game cursor while playing.
    /// </summary>
    public void changeToMenuCursor(bool toMenu)
    {
        Cursor.SetCursor(toMenu ? menuCursor : gameCursor, Vector2.zero, CursorMode.Auto);
    }
}
