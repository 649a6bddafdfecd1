// Stand-in for NGUI's UISprite: a widget showing an atlas sprite (the project only sets its depth).
public class UISprite : UIWidget
{
}
