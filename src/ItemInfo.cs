using UnityEngine;

/// <summary>
/// One book's data. Its setters are private, so values are fixed once constructed.
/// </summary>
public class ItemInfo{

    /// <summary>
    /// id looks up the book and forms its PlayerPrefs unlock key. money is its price in apples.
    /// theme names the Sounds subfolder.
    /// </summary>
    public ItemInfo(string id, string bookImg, string title, string godName, string msg, string img, 
                    string story, int money, string theme, string font, Color fontColor){
		this.id = id;
		this.bookImg = bookImg;
        this.title = title;
        this.godName = godName;
        this.msg = msg;
        this.img = img;
        this.story = story;
        this.money = money;
        this.theme = theme;
        this.font = font;
        this.fontColor = fontColor;
    }

	public string id { get; private set; }
    public string bookImg { get; private set; }
    public string title { get; private set; }
    public string godName { get; private set; }
    public string msg { get; private set; }
    public string img { get; private set; }
    public string story { get; private set; }
    public int money { get; private set; }
    public string theme { get; private set; }
    public string font { get; private set; }
    public Color fontColor { get; private set; }
}
