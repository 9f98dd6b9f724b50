/*
 * Counts elapsed time that callers feed in through update and reports a timeout once the total
 * reaches max; reset zeroes the count but keeps max, and a max of 0 times out at once.
 */
using UnityEngine;

public class CountTimer
{
    public float cnt;       //経過時間
    public float max;       //何秒で達するか

    public CountTimer(float max)
    {
        this.cnt = 0;
        this.max = max;
    }

    public bool isTimeout()
    {
        return max <= cnt;
    }
    

    public void reset()
    {
        this.cnt = 0;
    }
    
    public void update(float dt)
    {
        this.cnt += dt;
    }

}
