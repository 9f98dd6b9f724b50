using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using System.Runtime.CompilerServices;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using NCMB;

public class MainController : MonoBehaviour
{
    private Tower prefabTower;
    private GameObject prefabThunder;
    private GameObject prefabHuman;
    private GameObject prefabHuman2;
    private GameObject prefabKuma;
    private GameObject prefabBg;
    private GameObject prefabItem;
    private GameObject prefabCloud;
    private GameObject kuma;

    public Text prefabScoreText;
    public GameObject layerTower;
    public GameObject deadLine;
    public GameObject saveLine;

    public GameObject panelResult;
    public Text resultTextScore;
    public Text textSoul;
    public Text textMsg;
    public Text textKamiOware;
    public Text textSoulLabel;
    public Text textRanking;
    public Text textApple;
    public Sprite spriteAngel;
    private bool lockThunder = false;
    private GameState gameState = GameState.GameInit;

    private CountTimer ctTowerCreate = new CountTimer(9999f);
    private CountTimer ctWaveTime = new CountTimer(99999f);

    private int wave = 0;

    private int soulNow = 0;
    private int appleNow = 0;
    private int appleRandomMax = 10;
    private int towerCnt = 0;
    private float baseCntMax = 0.0f;
    public Canvas canvas;
    private int helpMsgIndex = 0;
    private int msgIndex = 0;

    private Vector3 kumaBasePosition;

    private InterstitialAd interstitial;
    public SoundController soundController;

    public List<MsgInfo> goMsg = new List<MsgInfo>();

    public GameObject adObject;
    public Text textAdDetail;

    public Image imgGameOver;

    private float baseMoveSpeed = 1f;

    private string[] helpMsg = new string[] {
        "人間どもの 塔のてっぺんが\n<color=#ff0000>赤</color>と <color=#0000ff>青</color>の ラインの間に 来た時に \n画面のどこでもいいから\nタップするクマ さあ！",
        "雷は 一番高い塔に 自動的に 落ちていくックマよ！\n<color=#ff0000><赤ライン></color> ギリギリ で仕留めると \nテンション爆上げクマ！ タップ！",
        "<color=#0000ff><青ライン></color> の手前で 破壊しちゃうと\n我は グロッキーになるから\n注意するックマ！ タップ！",
        "さあ 人間ども \n最後の 審判の 始まりクマ！！\nレリゴー！！",
    };
    // Use this for initialization
    void Start()
    {
        GameManager.load();

        string prefabPath = "Prefabs/" + GameManager.currentItemInfo.theme;

        prefabTower = Resources.Load(prefabPath + "/Tower", typeof(Tower)) as Tower;
        prefabHuman = Resources.Load(prefabPath + "/Human", typeof(GameObject)) as GameObject;
        prefabHuman2 = Resources.Load(prefabPath + "/Human2", typeof(GameObject)) as GameObject;
        prefabThunder = Resources.Load(prefabPath +"/Thunder", typeof(GameObject)) as GameObject;
        prefabKuma = Resources.Load(prefabPath +"/Kuma", typeof(GameObject)) as GameObject;
        prefabBg = Resources.Load(prefabPath + "/Back", typeof(GameObject)) as GameObject;
        prefabItem = Resources.Load(prefabPath + "/ItemApple", typeof(GameObject)) as GameObject;
        prefabCloud = Resources.Load(prefabPath + "/Cloud", typeof(GameObject)) as GameObject;

        Font fontTheme = Resources.Load<Font>("Fonts/" + GameManager.currentItemInfo.font);
        
        applyText(textSoul, fontTheme, GameManager.currentItemInfo.fontColor);
        applyText(textMsg, fontTheme, GameManager.currentItemInfo.fontColor);
        resultTextScore.font = fontTheme;
        textRanking.font = fontTheme;
        textApple.font = fontTheme;
        textKamiOware.font = fontTheme;
        textSoulLabel.font = fontTheme;
        prefabScoreText.font = fontTheme;

        kuma = Instantiate(prefabKuma, new Vector3(-2.0f, 4.7f, 0.0f), Quaternion.identity);
        kumaBasePosition = kuma.transform.position;

        Instantiate(prefabBg, new Vector3(0f, 0f, 0f), Quaternion.identity);
        Instantiate(prefabCloud, new Vector3(0f, 5.13f, 0f), Quaternion.identity);

        panelResult.SetActive(false);

        if (GameManager.currentItemInfo != null)
        {
            getText(GameManager.currentItemInfo.story);
        }
        else
        {
            getText("story_normal");
        }

        kuma.transform.position = new Vector3(kuma.transform.position.x - 100.0f, kuma.transform.position.y, kuma.transform.position.z);

        saveLine.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        deadLine.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        textMsg.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        Sequence seq = DOTween.Sequence();
        seq.Append(kuma.transform.DOMove(kumaBasePosition, 1.0f));
        seq.Append(saveLine.transform.DOScale(new Vector3(2.0f, 1.0f, 0.0f), 0.2f));
        seq.Append(deadLine.transform.DOScale(new Vector3(2.0f, 1.0f, 0.0f), 0.2f));
        seq.Append(textMsg.transform.DOScale(new Vector3(1.0f, 1.0f, 0.0f), 0.3f));
        seq.AppendCallback(() =>
        {
            gameState = GameState.GamePrepare;
        });

        string msg = helpMsg[helpMsgIndex];
        textMsg.text = msg;
        helpMsgIndex++;

        RequestInterstitial();

        createTowerTutorial(new Vector3(-2.0f, -3f, 0));
        createTowerTutorial(new Vector3(1.0f, -2.5f, 0));
        createTowerTutorial(new Vector3(2.0f, -2f, 0));

        soundController.loadThemeSound(GameManager.currentItemInfo);
        soundController.bgmStage.Play();

        imgGameOver.sprite = Resources.Load<Sprite>("Textures/gameover_" + GameManager.currentItemInfo.theme);
        GameManager.addPlayCnt();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameState != GameState.GamePlay && gameState != GameState.GamePrepare)
        {
            return;
        }

        if (gameState == GameState.GamePlay)
        {
            ctTowerCreate.update(Time.deltaTime);
            ctWaveTime.update(Time.deltaTime);
        }

        if (ctTowerCreate.isTimeout())
        {
            ctTowerCreate.reset();
            ctTowerCreate.max = baseCntMax + UnityEngine.Random.Range(0.0f, 0.5f);
            createTower();
        }

        if (Input.GetMouseButtonDown(0) && !lockThunder)
        {
            if (helpMsgIndex < helpMsg.Length)
            {
                string msg = helpMsg[helpMsgIndex];
                textMsg.text = msg;
                helpMsgIndex++;
                if (helpMsgIndex == helpMsg.Length)
                {
                    waveUp();
    
                    Sequence seqInterval = DOTween.Sequence();
                    seqInterval.AppendInterval(0.5f);
                    seqInterval.AppendCallback(() => {
                        gameState = GameState.GamePlay;
                    });
                }
            }

            Tower tower =  getBestTower();
            if(tower != null)
            {
                if(thunder())
                {
                    soundController.seThunder.Play();

                    Sequence seqKumaA = DOTween.Sequence();
                    seqKumaA.Append(kuma.transform.DOJump(new Vector3(0f, 0f, 0f), 0.5f, 1, 0.3f).SetRelative());
                    seqKumaA.AppendCallback(() => {
                        kuma.transform.position = kumaBasePosition;
                    });

                    GameObject thunder = Instantiate(prefabThunder, new Vector3(tower.transform.position.x, 0.0f, 0.0f), Quaternion.identity);

                    Sequence seqThunder = DOTween.Sequence();
                    for (int i = 0; i < 10; i++)
                    {
                        seqThunder.Append(thunder.transform.DOScale(new Vector3(0.5f, 2.0f, 1.0f), 0.1f));
                        seqThunder.Append(thunder.transform.DOScale(new Vector3(1.5f, 2.0f, 1.0f), 0.1f));
                    }
                    seqThunder.Append(thunder.transform.DOScale(new Vector3(0.0f, 1.0f, 1.0f), 0.1f));
                    seqThunder.AppendCallback(() =>
                    {
                        Destroy(thunder.gameObject);
                    });
                    seqThunder.timeScale = 2.0f;

                    tower.destroyTower();

                    if(tower.head.transform.position.y < saveLine.transform.position.y)
                    {
                        msgIndex = 0;
                        lockThunder = true;
                        textMsg.text = "ギギギギリギリを狙うックマよ！！\n<color=#ff0000>赤</color>と <color=#0000ff>青</color>の ラインの間で破壊するクマ！\n絶望を与えてやりたいんです クマ！";

                        Sequence seq2 = DOTween.Sequence();
                        seq2.AppendInterval(1.0f);

                        seq2.AppendCallback(() => { 
                            textMsg.text = string.Empty;
                        });

                        for (int i = 0; i < 10; i++)
                        {
                            seq2.Append(kuma.transform.DOMove(new Vector3(0.5f, 0f, 0f), 0.1f).SetRelative());
                            seq2.Append(kuma.transform.DOMove(new Vector3(-0.5f, 0f, 0f), 0.1f).SetRelative());
                            seq2.AppendCallback(() => {
                                if(gameState != GameState.GameOver)
                                {
                                    textMsg.text += "ギリ";
                                }
                            });
                        }
                        seq2.AppendCallback(() => {
                            lockThunder = false;
                            if(gameState != GameState.GameOver)
                            {
                                textMsg.text = "気を取り直して いくックマ！！";

                            }
                        });

                        showTowerScoreText(tower, 0);
                    }
                    else
                    {
                        // 雷を成功させた場合
                        towerCnt++;
                        if(towerCnt != 0 && towerCnt % 10 == 0)
                        {
                            captureScreen();
                        }
                        int score = calcScore(tower);
                        soulNow += score;
                        showTowerScoreText(tower, score);
                        updateStatus();

                        if (gameState == GameState.GamePlay)
                        {
                            textMsg.text = goMsg[msgIndex].msg;
                            msgIndex++;
                            if(msgIndex >= goMsg.Count)
                            {
                                msgIndex = 0;
                            }
                        }

                        for (int i = 0; i < score / 10 + 1; i++)
                        {
                            GameObject humanPrefab = prefabHuman;
                            if(tower.humanType == 1)
                            {
                                humanPrefab = prefabHuman2;
                            }
                            GameObject human = Instantiate(humanPrefab, tower.head.transform.position, Quaternion.identity);
                            human.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            if(tower.humanType == 1)
                            {
                                human.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            }
                            float rx = UnityEngine.Random.Range(-3.0f, 3.0f);
                            float ry = UnityEngine.Random.Range(-5, -3);
                            float ry2 = UnityEngine.Random.Range(2.5f, 5.0f);
                            float r = UnityEngine.Random.Range(-2.5f, -2.5f);
                            int dir = UnityEngine.Random.Range(0, 360);
                            Sequence seq = DOTween.Sequence();
                            seq.Append(human.transform.DOJump(new Vector3(rx, ry, 0), ry2, 1, 0.8f).SetRelative());
                            seq.Join(human.transform.DORotate(new Vector3(0f, 0f, 360 * r + dir), 0.8f).SetRelative());
                            seq.Join(human.transform.DOScale(new Vector3(0f, 0f, 0f), 0.8f).SetRelative());
                            seq.AppendCallback(() =>
                            {
                                Destroy(human.gameObject);
                            });
                        }

                        int appleRandom = UnityEngine.Random.Range(0, appleRandomMax);
                        if(appleRandom == 0)
                        {
                            GameObject item = Instantiate(prefabItem, new Vector3(tower.head.transform.position.x, 0.0f, 0.0f), Quaternion.identity);
                            Sequence seq = DOTween.Sequence();
                            seq.Append(item.transform.DOJump(new Vector3(0f, 0f, 0f), 1f, 1, 0.5f).SetRelative());
                            seq.Append(item.transform.DOMove(kuma.gameObject.transform.position, 0.3f));
                            seq.AppendCallback(() =>
                            {
                                Destroy(item.gameObject);
                                soundController.seItem.Play();
                            });
                            appleNow++;
                        }                        
                    }
                }
            }
        }

        if (gameState == GameState.GamePlay)
        {
            int nextWave = getWave();
            if (wave < nextWave)
            {
                wave = nextWave;
                waveUp();
            }

            if (checkGameOver())
            {
                gameState = GameState.GameOver;
                textMsg.text = "あああああああー！！！！！！";
                showResult();
            }
        }
    }

    private void applyText(Text text, Font font, Color color)
    {
        text.font = font;
        text.color = color;
    }

    private void showTowerScoreText(Tower tower, int score)
    {
        Text scoreText = Instantiate<Text>(prefabScoreText, tower.head.transform.position, Quaternion.identity);
        scoreText.transform.SetParent(canvas.transform, false);
        scoreText.transform.position = Camera.main.WorldToScreenPoint(tower.head.transform.position);

        string msg = string.Empty;
        if(score >= 99)
        {
            msg = "ギリギリすぎぃ！";
        }
        else if(score >= 80)
        {
            msg = "超ギリギリぃ！！";
        }
        else if(score >= 50)
        {
            msg = "かなりギリギリ！";
        }
        else if(score >= 25)
        {
            msg = "ほどよくギリギリ！";
        }
        else if(score >= 1)
        {
            msg = "まあギリギリ";
        }
        else
        {
            msg = "Notギリギリ";
        }
        if(score >= 1)
        {
            msg += "\n+" + score;
            scoreText.color = Color.red;
        }
        else
        {
            scoreText.color = Color.blue;
        }
        scoreText.text = msg;
        Sequence seq = DOTween.Sequence();
        seq.Append(scoreText.transform.DOJump(Vector3.zero, 1.0f, 1, 0.5f).SetRelative());
        seq.AppendCallback(() =>
        {
            Destroy(scoreText.gameObject);
        });
    }

    private Vector3 canvasPosition(float x, float y)
    {
        float offsetX = (canvas.GetComponent<RectTransform>().sizeDelta.x - 800.0f) / 2;
        float offsetY = (canvas.GetComponent<RectTransform>().sizeDelta.y - 600.0f) / 2;

        float rateX = (x + offsetX) / canvas.GetComponent<RectTransform>().sizeDelta.x;
        float rateY = (y + offsetY) / canvas.GetComponent<RectTransform>().sizeDelta.y;
        return new Vector3(rateX * Screen.width, rateY * Screen.height, 0);

    }

    private int calcScore(Tower tower)
    {
        int max = 100;
        float dis = deadLine.transform.position.y - tower.head.transform.position.y;

        if(dis <= 0.0f)
        {
            // 成功
            return max;
        }
        int score = (int)(max / (dis + 1.0f));
        return score;
    }

    private void updateStatus()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(textSoul.transform.DOScale(new Vector3(1.4f, 1.4f, 0.0f), 0.2f));
        seq.AppendCallback(() =>
        {
            textSoul.text = string.Empty + soulNow;
        });
        seq.Append(textSoul.transform.DOScale(new Vector3(1.0f, 1.0f, 0.0f), 0.2f));
    }

    private void summonAngel()
    {
    }

    private void waveUp()
    {
        waveSetup();
        updateStatus();
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private bool checkGameOver()
    {
        for (int i = 0; i < layerTower.transform.childCount; i++)
        {
            Tower t = layerTower.transform.GetChild(i).GetComponent<Tower>();
            if (t.dead)
            {
                continue;
            }
            if (t.head.transform.position.y > deadLine.transform.position.y + 0.3f)
            {
                return true;
            }
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private Tower getBestTower()
    {
        if(layerTower.transform.childCount == 0)
        {
            return null;
        }

        Tower baseTower = null;
        for (int i = 0; i < layerTower.transform.childCount; i++)
        {
            Tower t = layerTower.transform.GetChild(i).GetComponent<Tower>();
            if (!t.dead && (baseTower == null || t.transform.position.y > baseTower.transform.position.y))
            {
                baseTower = t;
            }
        }

        return baseTower;
    }

    private void createTower()
    {
        float pos = UnityEngine.Random.Range(-5, 5) * 0.5f;

        Sequence seq = DOTween.Sequence();
        int dis = -10;
        if(UnityEngine.Random.Range(0, 2) == 0)
        {
            dis = 10;
        }

        int humanType = 0;
        GameObject humanPrefab = prefabHuman;
        if(GameManager.currentItemInfo.id == "book_dot")
        {
            if(UnityEngine.Random.Range(0, 5) == 0)
            {
                humanType = 1;
                humanPrefab = prefabHuman2;
            }
        }
        GameObject human = Instantiate(humanPrefab, new Vector3(dis, -2.6f, 0), Quaternion.identity);
        if(GameManager.currentItemInfo.id == "book_dot")
        {
            if(dis > 0)
            {
                human.transform.localScale = new Vector3(-1f, 1f, 1f);
            }            
        }
        else
        {
            if(dis < 0)
            {
                human.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
        Vector3 oldScale = human.transform.localScale;
        human.transform.localScale = new Vector3(oldScale.x * 0.6f, oldScale.y * 0.6f, 1f);
        seq.Append(human.transform.DOMove(new Vector3(pos, -2.6f, 0), 1.0f));
        seq.AppendCallback(() =>
        {
            Tower t = Instantiate<Tower>(prefabTower, new Vector3(pos, -8.3f, 0), Quaternion.identity);
            t.humanType = humanType;
            t.transform.parent = layerTower.transform;
            t.move();
            t.seqMove.timeScale = baseMoveSpeed + UnityEngine.Random.Range(0f, 0.5f);
        });
        seq.Append(human.transform.DOJump(Vector3.zero, 1.0f, 3, 0.5f).SetRelative());
        seq.AppendCallback(() => {
            Destroy(human.gameObject);
        });
    }

    private void createTowerTutorial(Vector3 vec3)
    {
        Tower t = Instantiate<Tower>(prefabTower, vec3, Quaternion.identity);
        t.transform.parent = layerTower.transform;
    }

    private void showResult()
    {
        Time.timeScale = 0.5f;
        soundController.bgmStage.pitch = 0.3f;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1.5f);
        seq.AppendCallback(() => {
            Time.timeScale = 1f;
            panelResult.SetActive(true);
            resultTextScore.text = soulNow + "人";
            if(interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        });

        if(PrefUtils.loadHiscore() < soulNow)
        {
            PrefUtils.saveHiscore(soulNow);
        }
        GameManager.addScore(soulNow);
        sendRanking();

        textApple.text = "+" + appleNow;
        GameManager.addMoney(appleNow);

        if(towerCnt < 10)
        {
            captureScreen();
        }

        if(GameManager.currentItemInfo.id == "book_dot")
        {
            showBanner("AdNeko");
        }
        else
        {
            List<string> names = new List<string>();
            names.Add("AdApp");
            names.Add("AdTerasene");
            names.Add("AdTwitter");

            int index = UnityEngine.Random.Range(0, names.Count);
            showBanner(names[index]);
        }
    }

    private void captureScreen()
    {
        ScreenCapture.CaptureScreenshot(GameDefine.SHARE_IMAGE);
    }

    
    private bool thunder()
    {
        return true;
    }

    public void retry()
    {
        SceneManager.LoadScene ("MainDotScene");
    }

    public void ranking()
    {
    }

    public void goHome()
    {
        SceneManager.LoadScene("HomeScene");
    }

    public void share()
    {
        string txt = "完成間近の塔をギリギリで破壊し" + soulNow + "人をバベルンルンしたクマ！" + "\n " + GameDefine.SHARE_TAG + "\nDL→ " + GameDefine.URL_SHARE_APP;
        SocialConnector.SocialConnector.Share(txt, string.Empty, imagePath(GameDefine.SHARE_IMAGE));
    }

    string imagePath(string imagepath)
    {
        return Application.persistentDataPath + "/" + imagepath;
    }

    private int getWave()
    {
        int ret = 1;

        if(ctWaveTime.cnt >= 100.0f)
        {
            ret = 11;
        }
        else if(ctWaveTime.cnt >= 90.0f)
        {
            ret = 10;
        }
        else if(ctWaveTime.cnt >= 80.0f)
        {
            ret = 9;
        }
        else if(ctWaveTime.cnt >= 70.0f)
        {
            ret = 8;
        }
        else if(ctWaveTime.cnt >= 60.0f)
        {
            ret = 7;
        }
        else if(ctWaveTime.cnt >= 50.0f)
        {
            ret = 6;
        }
        else if(ctWaveTime.cnt >= 40.0f)
        {
            ret = 5;
        }
        else if(ctWaveTime.cnt >= 30.0f)
        {
            ret = 4;
        }
        else if(ctWaveTime.cnt >= 20.0f)
        {
            ret = 3;
        }
        else if(ctWaveTime.cnt >= 10.0f)
        {
            ret = 2;
        }
        else
        {
            ret = 1;
        }

        return ret;
    }

    private void waveSetup()
    {

        float saveLineMoveAmount = 0f;

        if(wave == 1)
        {
            baseCntMax = 1.5f;
            ctTowerCreate.max = baseCntMax;
            baseMoveSpeed = 1.0f;
        }
        else if(wave == 2)
        {
            baseCntMax = 1.5f;
            baseMoveSpeed = 1.2f;
        }
        else if(wave == 3)
        {
            baseCntMax = 1.0f;
            baseMoveSpeed = 1.5f;
            saveLineMoveAmount = 0.5f;
        }
        else if(wave == 4)
        {
            baseCntMax = 0.8f;
            baseMoveSpeed = 2f;
        }
        else if(wave == 5)
        {
            baseCntMax = 0.5f;
            baseMoveSpeed = 3f;
        }
        else if(wave == 6)
        {
            baseCntMax = 0.4f;
            baseMoveSpeed = 3.5f;
        }
        else if(wave == 7)
        {
            baseCntMax = 0.3f;
            baseMoveSpeed = 4f;
        }
        else if(wave == 8)
        {
            baseCntMax = 0.2f;
            baseMoveSpeed = 4.5f;
        }
        else if(wave == 9)
        {
            baseCntMax = 0.15f;
            baseMoveSpeed = 5f;
        }
        else if(wave == 10)
        {
            baseCntMax = 0.1f;
            baseMoveSpeed = 5.5f;
        }
        else if(wave == 11)
        {
            baseCntMax = 0.08f;
            baseMoveSpeed = 6f;
        }
        else
        {
            baseCntMax = 0.1f;
            baseMoveSpeed = 10f;
        }


        Sequence seq = DOTween.Sequence();
        seq.Append(saveLine.gameObject.transform.DOMove(new Vector3(0.0f, saveLineMoveAmount, 0.0f), 1.0f).SetRelative());
    }

    private NCMBObject createNCMBObjectRanking()
    {
        string objectId = PrefUtils.loadUserId();
        int score = PrefUtils.loadHiscore();
        int scoreSum = PrefUtils.loadScoreSum();
        int playCnt = PrefUtils.loadPlayCnt();

        NCMBObject m = new NCMBObject("ranking");
        m["score"] = score;
        m["scoreSum"] = scoreSum;
        m["playCnt"] = playCnt;
        m["os"] = Application.platform.ToString();
        m["appVersion"] = getAppVersion();

        if (string.IsNullOrEmpty(objectId))
        {
            m.ObjectId = null;
        }
        else
        {
            m.ObjectId = objectId;
        }
        return m;
    }

    private void sendRanking()
    {
        NCMBObject rankingClass = createNCMBObjectRanking();
        rankingClass.SaveAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //エラーだった場合の処理
                Debug.Log("ranking send error");
                updateRankingResultText(-1, -1);
            }
            else
            {
                //成功なので保存したobjectIdからランキングを計算する
                Debug.Log("ranking send success");
                string objectId = rankingClass.ObjectId;
                PrefUtils.saveUserId(objectId);

                NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ranking");
                query.WhereGreaterThan("score", soulNow);
                query.CountAsync((int count, NCMBException ex)=>{
                    if(ex != null)
                    {
                        Debug.Log("ranking get error");
                        updateRankingResultText(-1, -1);
                    }
                    else
                    {
                    Debug.Log("ranking get success");
                        int rank = count + 1;
                        NCMBQuery<NCMBObject> all = new NCMBQuery<NCMBObject>("ranking");
                        all.CountAsync((int allCount, NCMBException eAllCount) => {
                            if (eAllCount != null)
                            {
                                Debug.Log("ranking allcnt get error");
                                updateRankingResultText(-1, -1);
                            }
                            else
                            {
                                Debug.Log("ranking allcnt get success");
                                updateRankingResultText(rank, allCount);
                            }
                        });
                    }
                });
            }
        });
    }

    private void updateRankingResultText(int rank, int all)
    {

            Sequence seq = DOTween.Sequence();
            seq.PrependInterval(1.5f);
            seq.PrependInterval(0.5f);
            seq.AppendCallback(() =>
            {
                if(all < 0)
                {
                    textRanking.text = "(ランキング取得失敗)";
                }
                else
                {
                }
            });

                seq.PrependInterval(0.5f);
                seq.AppendCallback(() =>
                {
                    if(rank < 0)
                    {
                        textRanking.text = "(ランキング取得失敗)";
                    }
                    else
                    {
                        textRanking.text = "(世界 " + all + " 神の中で " + rank +" 位)";
                    }
                });
            seq.PrependInterval(0.1f);
            seq.AppendCallback(() =>
            {
            });
    }

    private string getRankingText(int rank)
    {
        return string.Format("{0:000000}", rank) ;
    }


    public class MsgInfo
    {
        public MsgInfo(string msg)
        {
            this.msg = msg;
        }
        public string msg;
    }

    private enum GameState
    {
        GameInit,
        GamePrepare,
        GamePlay,
        GameOver,
    }

    public void getText(string id)
    {

        string path = "Story/" + id;
        goMsg.Clear();

        TextAsset csv = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        System.IO.StringReader reader = new System.IO.StringReader(csv.text);

        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] arr = line.Split('\t');
            string msg = string.Empty;
            string rank = string.Empty;

            if (arr.Length > 0)
            {
                msg = arr [0].Replace ("\\n", "\n");
                if(arr.Length > 1)
                {
                    rank = arr [1].Replace ("\\n", "\n");
                }
                goMsg.Add(new MsgInfo(msg));
            }
        }
    }

    public void openBrowser(string url)
    {
        CommonUtils.openBrowser(url);
    }

    public void goApp(string tag)
    {
        if (tag == "tera")
        {
            openBrowser(GameDefine.URL_APP_TERA);
        }
        else if (tag == "kumanta")
        {
            openBrowser(GameDefine.URL_APP_KUMANTA);
        }
        else if (tag == "kumavs")
        {
            openBrowser(GameDefine.URL_APP_KUMAVS);
        }
        else if (tag == "terasene")
        {
            openBrowser(GameDefine.URL_APP_SUN);
        }
    }

    private void showBanner(string name)
    {
        
        foreach (Transform ob in adObject.transform) {
            ob.gameObject.SetActive(false);
        }
        
        Transform ad = adObject.transform.Find(name);
        ad.gameObject.SetActive(true);
        textAdDetail.text = string.Empty;
        if(name == "AdNeko")
        {
            textAdDetail.text = "LINE STOREを開きますクマ";
        }
        else if(name == "AdTwitter")
        {
            textAdDetail.text = "Twitterを開きますクマ";
        }
        else
        {
            textAdDetail.text = "GooglePlayを開きますクマ";
        }

    }

    public static string getAppVersion()
    {
        return Application.version;
    }

    private void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = GameDefine.ADMOB_ANDROID_INTER;
#elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-3940256099942544/4411468910";
#else
        string adUnitId = "unexpected_platform";
#endif

        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);

        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }
  
    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeavingApplication event received");
    }


}
