/*
 * Controls one track block: its landing reaction and, for blocks past index 6, an optional
 * sideways swing picked at random. Start chooses the motion from the game mode and makes block 1's
 * collider solid. Update then moves the block each frame at up to 30 units per second. The trigger
 * callbacks start two coroutines: a growing, fading effect sprite on entry and a 2-unit dip on
 * exit. index, distance and isNotMove are public; BallManage reads index and distance on each
 * landing.
 */
using UnityEngine;
using System.Collections;

namespace MusicBall
{
    public class BlockManage : MonoBehaviour
    {
        // 速度
        private float speed = 30;  
        // 左边移动
        private bool isLeftMove = true;
        /// <summary>
        /// Sweeps the full band from −24 to 24, starting from x = −24.
        /// </summary>
        private bool moveThree;
        /// <summary>
        /// Swings within one half of the track, starting from x = 0.
        /// </summary>
        private bool moveTwo;
        /// <summary>
        /// Current heading, shared by both motions and flipped at each band edge.
        /// </summary>
        private bool isRight = true;

        // 距离的倍数
        [HideInInspector]
        public int distance = 1;

        // 特效
        public GameObject effectImage;
        // 方块的编号
        [HideInInspector]
        public int index = 0;
        // 方块不可移动
        [HideInInspector]
        public bool isNotMove = false;

        /// <summary>
        /// Start reads index, so index must be set before this runs; blocks 0–6 never move.
        /// </summary>
        void Start()
        {
            if(index > 6)          // 前面7 个出发点不能是移动点
            {
                randomMove();
            }
            // Block 1 gets a solid collider, so the ball meets it through OnCollisionEnter rather
            // than the trigger path.
            if(index == 1)
            {
                gameObject.GetComponent<BoxCollider>().isTrigger = false;
            }
        }

        void Update()
        {
            // isNotMove stops all sideways motion, whichever mode was picked.
            if(isNotMove)
            {
                return;
            }

            if(moveTwo)
            {
                // direction is only a far target for MoveTowards; the block advances just speed ×
                // deltaTime toward it.
                Vector3 direction;

                // 左往右移动
                if(isLeftMove)
                {
                    // In the left band, the block turns left at x ≥ 0, turns right at x ≤ −24, and
                    // keeps its heading in between. Starting at 0, it heads left first.
                    if(gameObject.transform.localPosition.x >= 0 )
                    {
                        direction = new Vector3(-24, 0, 0);
                        isRight = false;
                    }

                    else if(gameObject.transform.localPosition.x <= -24)
                    {
                        direction = new Vector3(24, 0, 0);
                        isRight = true;
                    }

                    else
                    {
                        if(isRight)
                        {
                            direction = new Vector3(24, 0, 0);
                        }

                        else
                        {
                            direction = new Vector3(-24, 0, 0);
                        }
                    }
                }
                // 右往左移动
                else{
                    // The right band mirrors this between 0 and 24. Starting at x = 0, the first
                    // frame hits x ≤ 0 and heads right.
                    if(gameObject.transform.localPosition.x >= 24)
                    {
                        direction = new Vector3(-24, 0, 0);
                        isRight = false;
                    }

                    else if(gameObject.transform.localPosition.x <= 0)
                    {
                        direction = new Vector3(24, 0, 0);
                        isRight = true;
                    }

                    else
                    {
                        if(isRight)
                        {
                            direction = new Vector3(24, 0, 0);
                        }

                        else
                        {
                            direction = new Vector3(-24, 0, 0);
                        }
                    }
                }
               

                // 剩余移动距离
                float leftDistance = speed * Time.deltaTime;
                gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, gameObject.transform.localPosition + direction, leftDistance);
            }

            // 从右到左再到右移动
            if(moveThree)
            {
                // The target is ±75, but the heading flips once x passes ±24, so the block sweeps
                // about −24 to 24. Starting at −24 with isRight true, it heads right first.
                if(isRight)
                {
                    Vector3 direction = new Vector3(75, 0, 0);
                    float leftDistance = speed * Time.deltaTime;

                    gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, gameObject.transform.localPosition + direction, leftDistance);
                }

                else
                {
                    Vector3 direction = new Vector3(-75, 0, 0);
                    float leftDistance = speed * Time.deltaTime;

                    gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, gameObject.transform.localPosition + direction, leftDistance);
                }

                // The edge checks run after the move, so a flip takes effect on the next frame.
                if(gameObject.transform.localPosition.x >= 24)
                {
                    isRight = false;
                }

                if(gameObject.transform.localPosition.x <= -24)
                {
                    isRight = true;
                }
            }
        }

        private void randomMove()
        {
            float y_block = gameObject.transform.localPosition.y;
            float z_block = gameObject.transform.localPosition.z;

            // 随机数确认移动方向
            int randomDir = Random.Range(1, 3);
            // With int bounds, Random.Range excludes the upper bound, so randomDir is 1 or 2: an
            // even choice of band.
            if(randomDir == 1)
            {
                isLeftMove = false;
            }
            else
            {
                isLeftMove = true;
            }                    

            // 简单模式
            if(GameSceneManage.gameMode == 1)
            {
                // The draw is 1–90. A 45 gives the full sweep and a 46 or 47 gives the half-band
                // swing, so the chances are 1 in 90 and 2 in 90. Any other value leaves the block
                // still.
                int random = Random.Range(1, 91);

                // 从左到右再到左移动
                if(random == 45)
                {
                    moveThree = true;
                    // The motion's start position replaces x; y and z are kept.
                    gameObject.transform.localPosition = new Vector3(-24, y_block, z_block);
                }

                // 中间到左右来回移动
                if(random == 46 || random == 47)
                {
                    moveTwo = true;
                    gameObject.transform.localPosition = new Vector3(0, y_block, z_block);
                }
            }
            else if(GameSceneManage.gameMode == 2)
            {
                // Mode 2 draws 1–40, with one value for each motion, 1 in 40 apiece.
                int random = Random.Range(1, 41);
                
                // 从左到右再到左移动
                if(random == 20)
                {
                    moveThree = true;
                    gameObject.transform.localPosition = new Vector3(-24, y_block, z_block);
                }

                // 中间到左右来回移动
                if(random == 21)
                {
                    moveTwo = true;
                    gameObject.transform.localPosition = new Vector3(0, y_block, z_block);
                }               
            }

            else if(GameSceneManage.gameMode == 3)
            {
                // Mode 3 draws 1–30, 1 in 30 apiece. Any other mode leaves the block static.
                int random = Random.Range(1, 31);
                
                // 从左到右再到左移动
                if(random == 15)
                {
                    moveThree = true;
                    gameObject.transform.localPosition = new Vector3(-24, y_block, z_block);
                }

                // 中间到左右来回移动
                if(random == 16)
                {
                    moveTwo = true;
                    gameObject.transform.localPosition = new Vector3(0, y_block, z_block);
                }               
            }
        }

        void OnTriggerEnter(Collider collision)
        {
            StartCoroutine(BlockEffect());
        }

        void OnTriggerExit(Collider collision)
        {
            StartCoroutine(moveDown());
        }


        /// <summary>
        /// Pushes the block 2 units down and back up. Lerp's parameter grows by 10 per second and
        /// is clamped at 1, so each leg lasts about 0.1 s. x and z are captured once, so every
        /// frame of the dip rewrites them to those values.
        /// </summary>
        IEnumerator moveDown()
        {
            float x_block = gameObject.transform.localPosition.x;
            float y_block = gameObject.transform.localPosition.y;
            float y_block_const = y_block;
            float z_block = gameObject.transform.localPosition.z;
            float y_block1 = y_block - 2;

            

            float starttime = Time.time;

            while(y_block > y_block1)
            {
                y_block = Mathf.Lerp(y_block_const, y_block1, 10 * (Time.time - starttime));
                gameObject.transform.localPosition = new Vector3(x_block, y_block, z_block);
                // Each step waits for the end of the frame, after that frame's Update has run.
                yield return new WaitForEndOfFrame();
            }

            
            // The second leg starts where the first stopped and returns to the original height.
            float y_block_const1 = y_block;
            starttime = Time.time;
            while (y_block < y_block_const)
            {
                y_block = Mathf.Lerp(y_block_const1, y_block_const, 10 * (Time.time - starttime));
                gameObject.transform.localPosition = new Vector3(x_block, y_block, z_block);
                yield return new WaitForEndOfFrame();
            }
            

        }


        /// <summary>
        /// Grows the effect sprite while fading it; it ends with alpha 0 but stays active.
        /// </summary>
        IEnumerator BlockEffect()
        {
            effectImage.SetActive(true);
            // The loop test starts from the sprite's current x scale, so the loop runs only if
            // that is below the end scale (6, or 15 in mode 2).
            float scale = effectImage.transform.localScale.x;
            Color color = effectImage.GetComponent<SpriteRenderer>().color;
            float alpha = color.a;

            float starttime = Time.time;

            // Outside mode 2 the sprite grows from 3 to 6 and fades over 1/3 s; mode 2 grows it
            // from 7.5 to 15 over 1 s.
            if(GameSceneManage.gameMode != 2)
            {
                while(scale < 6)
                {
                    scale = Mathf.Lerp(3, 6, 3 * (Time.time - starttime));
                    alpha = Mathf.Lerp(1, 0, 3 * (Time.time - starttime));
                    effectImage.transform.localScale = new Vector3(scale, scale, 1);
                    color.a = alpha;
                    effectImage.GetComponent<SpriteRenderer>().color = color;

                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                while(scale < 15)
                {
                    scale = Mathf.Lerp(7.5f, 15, 1 * (Time.time - starttime));
                    alpha = Mathf.Lerp(1, 0, 1 * (Time.time - starttime));
                    effectImage.transform.localScale = new Vector3(scale, scale, 1);
                    color.a = alpha;
                    effectImage.GetComponent<SpriteRenderer>().color = color;

                    yield return new WaitForEndOfFrame();
                }
            }

            
        }
    }
}
