using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using NCMB;
using SocialConnector;
using UnityEngine.SceneManagement;

public class HomeController : MonoBehaviour {
	// リストアイテム
	public GameObject contents;
	public BookListItem prefabListItem;
	// テキスト
	public Text textBook;
	public Text textTitle;
	public Text textMoney;
	// 選択状態保持用
	private BookListItem currentListItem;
	// 現在選択のNPC情報
	private ItemInfo currentInfo;
	// メッセージ
	public Text textMsg;
	// 熊
	public GameObject kuma;
	// 本開くダイアログ
	public GameObject panelOpen;
	// アプリ紹介
	public GameObject panelAbout;
	// 神判定
	public GameObject panelReview;
	// ビュー
	public Text textBookTitle;
	public Text textCost;
	public Image imageBook;
	public Button buttonOpen;
	public Button buttonClose;
	// スコア系
	public Text textHiscore;
	public Text textRanking;
	public Text textSumScore;
	public Text textAllScore;
	// アプリ紹介メッセージ
	public Text textAppMsg;
	public GameObject scoreData;
	// 神判定
	public Text textReviewMsg;	// 発言
	public Image imgReviewGod;
	// サウンドマネージャ
	private SoundController soundController;

	// 開く本の情報
	private ItemInfo tmpItemInfo;
	private int backHomeCnt;

	/*
	 作成したランキングクラスのオブジェクトを生成
	 */
	private NCMBObject createNCMBObjectRanking(){
		string objId = PrefUtils.loadUserId();
		int hiscore = PrefUtils.loadHiscore();
		
		NCMBObject rankingClass = new NCMBObject("ranking");
		rankingClass["score"] = hiscore;
		if (string.IsNullOrEmpty(objId)) {
			rankingClass.ObjectId = null;
		} else {
			rankingClass.ObjectId = objId;
		}

		return rankingClass;
	}

	/*
	 ランキングを送信
	 */
	private void sendRanking () {
		// ランキングデータ投げる
		NCMBObject rankingClass = createNCMBObjectRanking();
		
		// 新規ならユーザIDが、ただのアップデートならnullが返却されてくる
		rankingClass.SaveAsync((NCMBException e) => { 
			if(e != null){
				Debug.Log("ranking send error");
				updateRankingResultText(-1, -1);
			} else {
				Debug.Log("ranking send success");
				string resultUserId = rankingClass.ObjectId;
				PrefUtils.saveUserId(resultUserId);
			 
				// あなたより上の人数
				NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject> ("ranking");
				query.WhereGreaterThan("score", PrefUtils.loadHiscore());
				query.CountAsync((int count, NCMBException ex) =>{
					if(ex != null){
						Debug.Log("ranking get error");
						updateRankingResultText(-1, -1);
					}else{
						//件数取得成功時の処理
						Debug.Log("ranking get success");
						int rank = count + 1;
								
						// 全部の人数把握
						NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject> ("ranking");
						query2.CountAsync((int allCount, NCMBException eAllCount) => {
							if (eAllCount != null) {
								Debug.Log("ranking allcnt get error");
								updateRankingResultText(-1, -1);
							} else {
								Debug.Log("ranking allcnt get success");
								updateRankingResultText(rank, allCount);
							}
						});
					}
				});

			}
		});
	}

	/*
	 ランキング結果画面を更新
	 */
	private void updateRankingResultText(int rank, int all){
		Sequence seq = DOTween.Sequence();
		seq.AppendCallback(() => {
			if(rank < 0 || all < 0){
				textRanking.text = "(ランキング取得失敗)";
			}else{
				textRanking.text = "(世界" + all + "神の\n中で" +  rank + "位)";
			}
		});
	}

	/*
	 全体得点
	 */
	private void getWorldScore(){
		// 全部の人数把握
		NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject>("world");
		query2.FindAsync((List<NCMBObject> objList ,NCMBException e) => {
			if (e != null) {
				textAllScore.text = "取得失敗";
			} else {
				NCMBObject saveData = objList[0];
				textAllScore.text = saveData["score"] + "人";
			}
		});
	}

	
	// Start is called before the first frame update
	void Start () {
		// セーブデータを読み込み
		GameManager.load();
		// サウンド
		soundController = GetComponent<SoundController>();
		soundController.loadBookSound();

		// ダイアログ
		panelOpen.SetActive(false);
		panelAbout.SetActive(false);
		panelReview.SetActive(false);

		// リスト作成（未開封には鍵）
		for (int i = 0 ; i < GameManager.listInfo.Count; i++) {
			ItemInfo item = GameManager.listInfo[i];
			BookListItem listItem = Instantiate(prefabListItem, Vector3.zero, Quaternion.identity);
			listItem.transform.parent = this.contents.transform;
			listItem.transform.localScale = new Vector3(1f,1f,1f);
			// 画像セット
			var bookImg = Resources.Load<Sprite>("Textures/Book/" + item.bookImg);
			listItem.imageBook.sprite = bookImg;
			// 開封済なら鍵を外す
			if(GameManager.isBookOpen(item.id)){
				listItem.imageKey.gameObject.SetActive(false);
			}
			// タップ時の処理
			int tmpIndex = i;
			listItem.btnSelect.onClick.AddListener(() => selected(listItem, tmpIndex));
		}

		// 現在の情報
		currentInfo = GameManager.currentItemInfo;
		
		// 画面を現在の情報を元にセット
		changeTheme();

		// お金
		updateTextMoney();

		// スコア
		textHiscore.text = "" + PrefUtils.loadHiscore() + "人";
		// 世界順位
		textRanking.text = "世界の神々の\nランキング取得中…";
		// 世界全体
		textAllScore.text = "取得中…";
		// n度に渡る神の記録
		textSumScore.text = PrefUtils.loadScoreSum() + "人";
		scoreData.transform.localPosition += new Vector3(1000f, 0f, 0f);
		Sequence seq = DOTween.Sequence();
		seq.Append(
			scoreData.transform.DOLocalMove(new Vector3(-1000f, 0f, 0f), 1f).SetRelative ()
		);

		// ランキング送信
		sendRanking();
		// 世界のひとが
		getWorldScore();

		// バナー表示
		initAdmob();

		// 神判定
		bool isReview = PrefUtils.loadReviewDone();
		if(!isReview){
			int tmpPlayCnt = PrefUtils.loadPlayCnt();
			if( tmpPlayCnt >= GameDefine.REVIEW_SHOW_PLAY_CNT){
				showReviewDialog();
			}
		}
	}

	/*
	 update
	 */
	void Update () {

	}
	
	/*
	 リストを選択
	 */
	private void selected(BookListItem selectListItem, int selectIndex){

		// 前回のみ操作
		if(currentListItem != null){
			currentListItem.selected(false);
		}
		// 今回のみ操作
		currentListItem = selectListItem;
		currentListItem.selected(true);

		// 解放済み
		if(GameManager.isBookOpen(GameManager.listInfo[selectIndex].id)){
			currentInfo = GameManager.listInfo[selectIndex];
			soundController.seBookChange.Play();
			// 画面を現在の情報を元にセット
			changeTheme();
		}else{
			// 未解放
			soundController.seBookSelect.Play();
			// 開く確認表示
			showBook(selectIndex);
		}
	}

	/*
	 次の世界（テーマ整備等）
	 */
	public void changeTheme(){
		
		Sequence seq = DOTween.Sequence();
		seq.Append(
			kuma.transform.DOMove(new Vector3(0,1,0), 0.3f).SetRelative ()
		);
		seq.AppendCallback(() => {
			textTitle.text = currentInfo.godName;
			textMsg.text = currentInfo.msg;
			textBook.text = currentInfo.title;
			// 画像セット
			var img = Resources.Load<Sprite>("Textures/kuma/" + currentInfo.img);
			SpriteRenderer spr = kuma.GetComponent<SpriteRenderer>();
			spr.sprite = img;
		});
		seq.Append(
			kuma.transform.DOMove(new Vector3(0,-1,0), 0.3f).SetRelative ()
		);

		// テーマ保存
		PrefUtils.saveTheme(currentInfo.id);
	}
	/*
	 お金表示更新
	 */
	public void updateTextMoney(){
		// お金
		int nowMoney = PrefUtils.loadMoney();

		textMoney.text = string.Format("x{0:00000}", nowMoney);
	}

	/*
	 表示（開くか選べる程度）
	 */
	public void showBook(int selectIndex){
		// 表示設定
		openBookDialog();
		// 開く本情報格納
		tmpItemInfo = GameManager.listInfo[selectIndex];
		// 本の見た目変更
		textBookTitle.text = tmpItemInfo.title;
		textCost.text = "" + tmpItemInfo.money;
		int nowMoney = PrefUtils.loadMoney();
		if(tmpItemInfo.money <= nowMoney){
			buttonOpen.interactable = true;
		}else{
			buttonOpen.interactable = false;
		}

		var bookImg = Resources.Load<Sprite>("Textures/Book/" + tmpItemInfo.bookImg);
		imageBook.sprite = bookImg;
	}

	/*
	 足りれば本開ける
	 */
	public void openBook(){
		int nowMoney = PrefUtils.loadMoney();
		if(tmpItemInfo.money <= nowMoney){
			currentInfo = tmpItemInfo;
			// 開封
			GameManager.openBook (currentInfo.id );
			soundController.seBookOpen.Play();
			// お金減らす
			GameManager.subMoney(currentInfo.money);
			// お金更新表示
			updateTextMoney();
			// 本ダイアログを閉じる
			closeBookDialog();
			// テーマ変更
			changeTheme();
			// 南京錠解除
			currentListItem.imageKey.gameObject.SetActive(false);
		}else{
		}
	}

	/*
	 close
	 */
	public void closeBook(){
		closeBookDialog();
	}

	/*
	 実施
	 */
	public void goGame(){
		GameManager.currentItemInfo = currentInfo;
		SceneManager.LoadScene("MainDotScene");
	}

	/*
	 紹介
	 */
	public void goAbout(){
		openAboutDialog();
	}
	public void closeAbout(){
		closeAboutDialog();
	}
	private void openAboutDialog(){
		panelAbout.SetActive(true);
		// 文言変更
		textAppMsg.text = "我がこれまでに作りしゲームもよろしクマ！\n（GooglePlayを開きますクマ）";
	}
	private void closeAboutDialog(){
		panelAbout.SetActive(false);
	}
	

	/*
	 開く本ダイアログを閉じる
	 */
	private void closeBookDialog(){
		panelOpen.SetActive(false);
	}
	/*
	 開く本ダイアログ
	 */
	private void openBookDialog(){
		panelOpen.SetActive(true);
	}
	
	/*
	 シェア
	 */
	public void share(){
		ScreenCapture.CaptureScreenshot(GameDefine.SHARE_IMAGE);
		string title = "汝も神々の戦いに参加しようぞクマ\n " + GameDefine.SHARE_TAG;
		string url = "\nDL→ " + GameDefine.URL_SHARE_APP;
		// ソーシャルコネクタ
		// スクショはフレームの最後に書かれるので、書かれてからシェア
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.5f);
		seq.AppendCallback(() => {
			SocialConnector.SocialConnector.Share(title + url, "",imagePath(GameDefine.SHARE_IMAGE));
		});
	}
	/*
	 ファイルパスを返却
	 */
	private string imagePath(string imagepath){
		return Application.persistentDataPath + "/" + imagepath;
	}

	// ブラウザ開く
	public void openBrowser(string url){
		CommonUtils.openBrowser(url);
	}
	/*
	 AboutからGooglePlayストアターゲットのダウンロードページを開く
	 */
	public void goApp(string tag){
		#if UNITY_ANDROID
		if(tag == "tera"){
			openBrowser(GameDefine.URL_APP_TERA);
		}else if(tag == "kumanta"){
			openBrowser(GameDefine.URL_APP_KUMANTA);
		}else if(tag == "kumavs"){
			openBrowser(GameDefine.URL_APP_KUMAVS);
		}else if(tag == "terasene"){
			openBrowser(GameDefine.URL_APP_SUN);
		}
		#endif
	}

	/*
	 審判ダイアログ
	 */
	public void showReviewDialog(){
		panelReview.gameObject.SetActive(true);
	}
	public void closeReviewDialog(){
		PrefUtils.saveReviewDone(true);
		panelReview.gameObject.SetActive(false);
		backHomeCnt = 0;
	}
	// 神判定処理一式
	public void goReview(){
		jumpReviewGod();
		this.textReviewMsg.text = "かっ・・・神・・・！！";
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(1.0f);
		seq.AppendCallback(() => {
			openBrowser(GameDefine.URL_APP_BABEL);
			closeReviewDialog();
		});
	}
	public void goMatane(){
		jumpReviewGod();
		this.textReviewMsg.text = "信じてよいのだな 人間よ・・・\n我は待っているぞ\nほんと待ってるからクマ";
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(3.0f);
		seq.AppendCallback(() => {
			closeReviewDialog();
		});
	}
	public void goHell(){
		jumpReviewGod();
		if(backHomeCnt == 0){
			this.textReviewMsg.text = "バカな・・・\nほんとに帰れというのかクマ・・・\nこの神に向かって・・・";
		}else if(backHomeCnt == 1){
			this.textReviewMsg.text = "考え直すのだ人間よ\nそなたは尊い\nそのボタンを押してはならぬックマ";
		}else if(backHomeCnt == 2){
			this.textReviewMsg.text = "もう一度そのボタン押したら\nほんとに帰ってしまうぞクマ・・・\nほんとに良いのかクマ";
		}else if(backHomeCnt == 3){
			this.textReviewMsg.text = "おっおのれ人間めー！！\nバベルンルンしてやるから\n覚悟しているがいいックマ！！\nぎぃいいいいー！！！";
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(3.0f);
			seq.AppendCallback(() => {
				PrefUtils.saveReviewDone(true);
				closeReviewDialog();
			});
		}
		backHomeCnt++;
	}
	// 神画像ジャンプ
	public void jumpReviewGod(){
		Sequence seq = DOTween.Sequence();
		seq.Append(
			this.imgReviewGod.gameObject.transform.DOLocalJump(new Vector3 (0f, 0f, 0f), 50f, 1, 0.3f).SetRelative()
		);
	}

	/*
	 admob
	 */
	public void initAdmob(){
	#if UNITY_ANDROID
		string appId = GameDefine.ADMOB_ANDROID;
	#elif UNITY_IPHONE
		string appId = GameDefine.ADMOB_IOS;
	#else
		string appId = "unexpected_platform";
	#endif
		GoogleMobileAds.Api.MobileAds.Initialize(appId);
	}
}
