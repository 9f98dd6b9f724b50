/*
 * Shows an opening story as pages of text with a background image, advanced by next(). Start fills
 * the page list; each next() call shows the page at index and then advances it, and the call after
 * the last page leaves the scene. The opening-finished flag decides the target: HomeScene when
 * already set, otherwise the flag is saved and MainDotScene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryController : MonoBehaviour {

    /// <summary>
    /// One page: the text to show and a sprite name looked up under Textures/.
    /// </summary>
    public class Story{
        public string text;
        public string image;
        public Story(string text, string image){
            this.text = text;
            this.image = image;
        }
    }

    public Image image;
    public Text text;
    public Button btnNext;

    List<Story>list = new List<Story>();
    /// <summary>
    /// Starts at 0 and counts next() calls; during a call it is the index of the page being shown.
    /// </summary>
    int index;

    // Use this for initialization
    void Start () {

        // Start only adds pages and shows none, so the first page appears on the first next()
        // call.
        list.Add(new Story("我は 天上の神・・・" + "\n\n" +
                           "地上に 人 を作りし" + "\n" +
                           "全知全能の存在 クマ" + "\n\n" +
                           "地を這いし 人間どもよ" + "\n" +
                           "我を 怖れよ クマ", "story01"));

        list.Add(new Story("このゲームも ７日どころか" + "\n" +
                           "７時間で作ってやったわ・・・" + "\n\n" +
                           "我をあがめよ クマ" + "\n" +
                           "ファファファ・・・", "story01"));

        list.Add(new Story("んんっ・・・？" + "\n\n" +
                           "地上から 禍々しい" + "\n" +
                           "気配を 感じるクマ", "story01"));

        list.Add(new Story("えぇっ・・・" + "\n" +
                           "あいつら めっちゃ高い塔" + "\n" +
                           "作りはじめたわ・・・" + "\n\n" +
                           "このままじゃ 人間ここまで" + "\n" +
                           "来ちゃうんじゃ・・・", "story02"));

        list.Add(new Story("なんなの・・・" + "\n\n" +
                           "地を這う分際で 我に近づこうとは" + "\n\n" +
                           "おごり！" + "\n" +
                           "おごりたかぶりクマ！","story02"));
        list.Add(new Story("こうなったら あの忌々しい塔を" + "\n" +
                           "神のいかづちで 片っ端から" + "\n" +
                           "ぶち壊してくれるわ", "story03"));

        list.Add(new Story("それも 天上に届く ギリギリのところで" + "\n" +
                           "撃滅してくれるわ クマ・・・" + "\n\n" +
                           "ファファファ・・・","story03"));

        list.Add(new Story("完成間近の プロジェクトが" + "\n" +
                           "ぶち壊れてコミット" + "\n" +
                           "できなくなる様を 存分に" + "\n" +
                           "楽しませてもらおうぞ クマ！", "story03"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void load(){
        var story = list[index];
        text.text = story.text;
		// Resources.Load returns null when no sprite of that name exists, which leaves the image
		// empty.
		image.sprite = Resources.Load<Sprite>("Textures/" + story.image);

    }

    public void  next(){
        // With 8 pages, calls one to eight show pages 0 to 7, and the ninth call, at index 8,
        // changes scene.
        if (list.Count <= index) {
            if (PrefUtils.loadOpeningFinished()) {
                SceneManager.LoadScene("HomeScene");
            } else {
                PrefUtils.saveOpeningFinished();

                SceneManager.LoadScene("MainDotScene");
            }
        } else {
            load();
        }

        // Runs on the leaving call too, so any later call still takes the scene-change branch.
        index++;
    }

}
