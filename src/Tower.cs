using UnityEngine;
using DG.Tweening;

public class Tower : MonoBehaviour
{
    public int hp;
    public bool dead;
    public GameObject head;
    public Sequence seqMove;

	public int humanType;

    // Use this for initialization
    void Start()
    {
        // move() runs before Start, so the climb it made is kept.
        if (seqMove == null)
        {
            seqMove = DOTween.Sequence();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void damageToTower(){
        
    }
    
    public void destroyTower(){
        // Marked dead before the 1-second sink, so the flag is already true while the tower is
        // still visible.
        dead = true;
        // The climb stops so that only the sink moves the tower.
        seqMove.Kill();

        var seq = DOTween.Sequence();
        // Moves down 10 units relative to the current position, then destroys the object.
        seq.Append(transform.DOMove(new Vector3(0, -10, 0), 1).SetRelative().SetEase(Ease.Linear));
        seq.AppendCallback(() =>
        {
            Destroy(gameObject);
        });

    }

    public void move(){
        moveCore();
    }

	/// <summary>
	/// Virtual so subclasses can change the climb.
	/// </summary>
	protected virtual void moveCore(){
        seqMove = DOTween.Sequence();
        // Twelve cycles of a 0.5 s pause and a 0.5 s rise of 0.75, for 12 s and 9 units in total.
        for(int i=0; i<12; i++){
            seqMove.AppendInterval(0.50f);
            seqMove.Append(transform.DOMove(new Vector3(0, 0.75f, 0), 0.50f).SetRelative().SetEase(Ease.Linear));
        }
    }
}
