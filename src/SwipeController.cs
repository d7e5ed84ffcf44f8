/*
 * Turns touches into swipe directions. Update creates a SwipeData when a finger goes down and
 * passes it each move. When the finger lifts or is cancelled, Update resolves the swipe to a
 * Direction, drops it and hands the result to AddQueue, which records it, raises onSwipeEvent and
 * flashes the UI. Each finger is tracked by its fingerId, so several swipes can be in progress at
 * once. Start copies the thresholds into SwipeData's static fields and creates the dictionary
 * before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeController : MonoBehaviour
{
    [System.Serializable]
    public class SwipeData
    {
        /// <summary>
        /// Shared by every SwipeData and set once in Start; changes to swipeTime or Sensitive after
        /// that do not reach them.
        /// </summary>
        public static float SWIPE_TIME;
        public static float SWIPE_DISTANCE;

        public float start_time;
        public Vector2 direction;
        public Vector2 start;
        public bool isFailed;

        public SwipeData(Touch t)
        {
            start = t.position;
            direction = Vector2.zero;
            start_time = Time.time;
            isFailed = false;
        }

        public void UpdateMove(Touch t)
        {
            if (isFailed)
            {
                return;
            }
            // Offsets are in screen pixels and are not normalized.
            Vector2 difference = t.position - start;
            if (direction != Vector2.zero)
            {
                var dot = Vector2.Dot(difference, direction);
                // Fails the swipe when a move points more than about a right angle away from the
                // previous offset: for example (10, 0) followed by (0, 10) gives a dot product of
                // 0. A failed swipe stays failed.
                if (dot < 0.7f)
                {
                    isFailed = true;
                }     
            }
            direction = t.position - start;
        }

        public Direction End(Touch t)
        {
            direction = t.position - start;
            if (direction.magnitude < SWIPE_DISTANCE)
            {
                isFailed = true;
            }
            // Uses scaled Time.time, so time spent at a time scale of zero does not count toward
            // SWIPE_TIME.
            float present_time = Time.time - start_time;
            if (present_time > SWIPE_TIME)
            {
                isFailed = true;
            }

            Debug.Log("SWIPE: " + direction.magnitude.ToString("0.0") + " /T: " + present_time);
            if (isFailed)
            {
                return Direction.Failed;
            }
            else
            {
                // Worked example: a start of (100, 100) and an end of (400, 150) give (300, 50), a
                // length of about 304. With Sensitive 1 the minimum is 230, so a swipe within 0.3
                // s returns Right. When |x| and |y| are equal, the vertical branch is taken.
                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                {
                    if (direction.x < 0)
                    {
                        return Direction.Left;
                    }
                    return Direction.Right;
                }
                else
                {
                    if (direction.y < 0)
                    {
                        return Direction.Backward;
                    }
                    return Direction.Forward;
                }
            }
        }
    }
    public delegate void OnSwipeEvent();
    public event OnSwipeEvent onSwipeEvent;
    public enum Direction
    {
        Failed,
        Forward,
        Right,
        Backward,
        Left,
    }
    public Dictionary<int, SwipeData> swipes;
    public float swipeTime = 0.3f;
    [Range(1,10)]
    public int Sensitive = 1;
    public float SWIPE_DISTANCE {
        // A higher Sensitive accepts a shorter swipe: Sensitive 1 needs 230 pixels and Sensitive
        // 10 needs 50.
        get { return 50 + (10-Sensitive) * 20; }
    }

    List<Direction> swipeQueue;
    void AddQueue(Direction dir)
    {
        if(swipeQueue == null)
        {
            swipeQueue = new List<Direction>();
        }
        swipeQueue.Add(dir);
        // Failed results are also queued and also raise the event; FlashScript ignores them.
        if(onSwipeEvent != null)
        {
            onSwipeEvent();
        }
        UI.Singleton.flash.Flash(dir);
    }

	/// <summary>
	/// Reading does not remove the entry. It returns Failed when nothing has been queued since the
	/// last clear.
	/// </summary>
	public Direction GetLastSwipe
    {
        get {
            if (swipeQueue == null)
            {
                swipeQueue = new List<Direction>();
            }
            if (swipeQueue.Count ==0)
            {
                return Direction.Failed;
            }
            return swipeQueue[swipeQueue.Count - 1];
        }
    }

    public void ClearSwipeQueue()
    {
        swipeQueue.Clear();
    }
    // Use this for initialization
    void Start()
    {
        SwipeData.SWIPE_TIME = swipeTime;
        SwipeData.SWIPE_DISTANCE = SWIPE_DISTANCE;
        swipes = new Dictionary<int, SwipeData>();
    }

    void Update()
    {
        foreach (var item in Input.touches)
        {
            if (item.phase == TouchPhase.Began)
            {
                swipes.Add(item.fingerId, new SwipeData(item));
            }
            else if(item.phase == TouchPhase.Moved)
            {
                swipes[item.fingerId].UpdateMove(item);
            }
            
            else if (item.phase == TouchPhase.Ended || item.phase == TouchPhase.Canceled)
            {
                var result = swipes[item.fingerId].End(item);
                swipes.Remove(item.fingerId);
                AddQueue(result);
                Debug.Log(result);
            }
        }
        
    }
}
