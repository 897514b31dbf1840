/*
 * Drives a ball that hops from block to block along the z axis, in 75-unit steps timed so that the
 * whole block count spans the track's total time. Start derives a base hop time and launch
 * velocity. FixedUpdate moves the hop step by step and drags the camera along z, and Update turns
 * mouse drags into a sideways nudge that FixedUpdate applies. Each landing, whether a trigger or a
 * collision with a block, resets the hop clock, snaps the ball onto the block's z, adds score, and
 * rescales gravity and velocity from the block's distance multiple. Static fields expose timing,
 * progress and the pause flag to other classes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MusicBall
{
    public class BallManage : MonoBehaviour
    {
        // FixedUpdated()
        private Vector3 speed;
        /// <summary>
        /// Gravity's velocity for the current hop. Its y is g times the time since the last
        /// landing, so summing its steps gives the 0.5·g·t² drop.
        /// </summary>
        private Vector3 Gravity = Vector3.zero;
        /// <summary>
        /// Working gravity. It is -300 only for the first hop; every landing replaces it with
        /// constG / jumpTime².
        /// </summary>
        private float g = -300f;
        /// <summary>
        /// Scales the sideways nudge, so each fixed step moves x by angle × fixedDeltaTime × 30.
        /// </summary>
        private float baseG = 30f;
        private float constG = -300f;
        /// <summary>
        /// Zeroed on landing and when the ball sinks to y ≤ 5.
        /// </summary>
        private float dTime;           // Fixedupdated间隔时间
        private float jumpTime;        // 每一跳的时间

        // 移动车和摄像机移动
        public GameObject carema_model;

        // 时间总和
        public static int timeSum;
        // 总块数
        public static int blockNum;

        // 暂停状态
        public static bool isPause;
        // 游戏分数
        public Text score;

        // 记录进度比例
        public static int blockIndex;
        // 改变速度
        private float constTempTime;
        
        void Start()
        {
            timeSum = LoadMusicInfo.Music_Time[GameSceneManage.musicIndex];
            blockNum = LoadMusicInfo.Music_Block_Count[GameSceneManage.musicIndex];
            // Base hop time per block; for example, timeSum 60 and blockNum 120 give 0.5. The 1.0f
            // forces float division, since both values are ints.
            jumpTime = timeSum * 1.0f / blockNum;
            constTempTime = jumpTime;
            // An upward speed of -0.5·g·T brings the arc back to its start height after about T
            // seconds, and a forward speed of 75/T covers one 75-unit gap per hop. With T = 0.5
            // the velocity is (0, 75, 150).
            speed = new Vector3(0, -0.5f * g * jumpTime, 75.0f / jumpTime);
        }

        void Update()
        {
            // Mouse input is read once per rendered frame, where button-down and button-up events
            // are reported; FixedUpdate then uses the resulting angle.
            SetXPosition();
        }

        void FixedUpdate()
        {
            // Nothing moves before the game starts or while isDown is set; OnCollisionEnter clears
            // isDown.
            if(GameSceneManage.isStart && !GameSceneManage.isDown)
            {
                // 不在暂停中执行
                if(!isPause)
                {
                    // Once the ball sinks to y ≤ 5 it stops: the shared pause flag is raised and
                    // the hop clock and gravity are cleared, so no arc step runs while paused.
                    if (gameObject.transform.localPosition.y <= 5.0f)
                    {
                        isPause = true;

                        dTime = 0;
                        Gravity = Vector3.zero;

                        // The last block sits at z = 100 + (count − 1) × 75, so 120 blocks put it
                        // at 9025. Stopping at or beyond it stores 3 under FuHuoCount.
                        if(gameObject.transform.localPosition.z >= (100 + (LoadMusicInfo.Music_Block_Count[GameSceneManage.musicIndex] - 1) * 75))
                        {
                            // 游戏结束 复活次数为 3
                            PlayerPrefs.SetInt("FuHuoCount", 3);
                            PlayerPrefs.Save();
                        }
                        // Returning here also skips the sideways nudge for this step.
                        return;
                    }

                    else
                    {
                        // Time is added before multiplying, so the very first step already carries
                        // one fixedDeltaTime of gravity.
                        Gravity.y = g * (dTime += Time.fixedDeltaTime);

                        transform.Translate(speed * Time.fixedDeltaTime, Space.Self);
                        // The two translations are the fixed launch velocity plus the growing
                        // gravity velocity, each scaled by the step length.
                        transform.Translate(Gravity * Time.fixedDeltaTime, Space.Self);
                        float x_camera = carema_model.transform.localPosition.x;
                        float y_camera = carema_model.transform.localPosition.y;
                        float z_ball = gameObject.transform.localPosition.z;
                        // The camera keeps its x and y and follows 150 units behind the ball on z.
                        carema_model.transform.localPosition = new Vector3(x_camera, y_camera, z_ball - 150);
                    }

                }                

                // Steering sits outside the pause check, so it still applies while paused.
                if (isMoveX)
                {
                    transform.Translate(new Vector3(angle * Time.fixedDeltaTime * baseG, 0, 0));
                }
            }

        }
        private float translateSpeed = 0.1f;


        // X轴平移
        private bool isMoveX = false;
        // 角度值
        private float angle;

        private Vector3 pressedPos = Vector3.zero;      // 滑动开始位置
        private Vector3 actualPos = Vector3.zero;       // 滑动中时位置
        /// <summary>
        /// Turns a mouse drag into angle, which is the pointer's x movement since the previous
        /// frame times 0.4; a 10-pixel move gives 4. A pointer that is held still yields 0.
        /// </summary>
        private void SetXPosition()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressedPos = Input.mousePosition;
                actualPos = pressedPos;
                isMoveX = true;
            }

            if (Input.GetMouseButton(0))
            {
                actualPos = Input.mousePosition;
                angle = actualPos.x - pressedPos.x;
                angle *= translateSpeed * 4;
                // Moving the reference point each frame makes angle a per-frame delta, not the
                // total drag.
                pressedPos = actualPos;
            }

            if (Input.GetMouseButtonUp(0))
            {
                isMoveX = false;
                angle = 0;
            }
            
        }


        // 星星显示情况
        public GameObject star_1, star_2, star_3;

        /// <summary>
        /// Ends the current hop and prepares the next one from the trigger block's data; the block
        /// must carry a BlockManage component.
        /// </summary>
        void OnTriggerEnter(Collider collision)
        {
            // Rigidbody gravity is switched off; the fall comes from the hand-applied gravity in
            // FixedUpdate.
            gameObject.GetComponent<Rigidbody>().useGravity = false;
            // FixedUpdated()间隔时间
            dTime = 0;
            Gravity = Vector3.zero;

            // 位置设置
            float x_ball = gameObject.transform.localPosition.x;
            float y_ball = gameObject.transform.localPosition.y;

            float x_block = collision.gameObject.transform.localPosition.x;
            float z_block = collision.gameObject.transform.localPosition.z;

            // Only z snaps to the block; x and y keep the ball's values.
            gameObject.transform.localPosition = new Vector3(x_ball, y_ball, z_block);

            // 状态进度赋值
            if (Mathf.Abs(x_block - x_ball) < 5)
            {
                // A landing within 5 x-units of the block centre scores 2; any other landing
                // scores 1.
                GameSceneManage.score += 2;
            }

            else
            {
                GameSceneManage.score += 1;
            }

            // 方块的距离
            int distance = collision.gameObject.GetComponent<BlockManage>().distance;
            // 改变速度具体
            jumpTime = constTempTime * distance;            
            // jumpTime becomes the base time × distance. Gravity then becomes −300 / T² and upward
            // speed 150 / T, which keeps the arc's peak at 37.5 units for every T. Forward speed
            // 75·distance / T equals 75 / base time, so a block with distance 2 takes twice as
            // long and lands 150 units ahead.
            score.text = "" + GameSceneManage.score;

            // 重力
            g = constG / (jumpTime * jumpTime);
            // 速度赋值
            speed = new Vector3(0, -0.5f * g * jumpTime, 75.0f * distance / jumpTime);

            // The landed block's index is published statically as progress.
            blockIndex = collision.gameObject.GetComponent<BlockManage>().index;

            int Count = LoadMusicInfo.Music_Block_Count[GameSceneManage.musicIndex];

            // Stars show the progress fraction. With 100 blocks, an index below 30 shows none,
            // 30–59 shows one, 60–89 shows two, and 90 and up shows all three.
            if(blockIndex < Count * 0.3)
            {
                star_1.SetActive(false);
                star_2.SetActive(false);
                star_3.SetActive(false);
            }

            else if(blockIndex >= Count * 0.3 && blockIndex < Count * 0.6)
            {
                star_1.SetActive(true);
                star_2.SetActive(false);
                star_3.SetActive(false);
            }

            else if(blockIndex >= Count * 0.6 && blockIndex < Count * 0.9)
            {
                star_1.SetActive(true);
                star_2.SetActive(true);
                star_3.SetActive(false);
            }

            else
            {
                star_1.SetActive(true);
                star_2.SetActive(true);
                star_3.SetActive(true);
            }
        }

        void OnTriggerExit(Collider collision)
        {
        }

    


        /// <summary>
        /// Runs the same landing steps for a solid block (BlockManage makes block 1's collider
        /// non-trigger), without the star update. It also clears isDown so that FixedUpdate moves
        /// again.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            GameSceneManage.isDown = false;
            gameObject.GetComponent<Rigidbody>().useGravity = false;
            // FixedUpdated()间隔时间
            dTime = 0;
            Gravity = Vector3.zero;

            // 位置设置
            float x_ball = gameObject.transform.localPosition.x;
            float y_ball = gameObject.transform.localPosition.y;

            float x_block = collision.gameObject.transform.localPosition.x;
            float z_block = collision.gameObject.transform.localPosition.z;

            gameObject.transform.localPosition = new Vector3(x_ball, y_ball, z_block);

            // 状态进度赋值
            if (Mathf.Abs(x_block - x_ball) < 5)
            {
                GameSceneManage.score += 2;
            }

            else
            {
                GameSceneManage.score += 1;
            }

            // 方块的距离
            int distance = collision.gameObject.GetComponent<BlockManage>().distance;
            // 改变速度具体
            jumpTime = constTempTime * distance;
            score.text = "" + GameSceneManage.score;

            // 重力
            g = constG / (jumpTime * jumpTime);
            // 速度赋值
            speed = new Vector3(0, -0.5f * g * jumpTime, 75.0f * distance / jumpTime);

            blockIndex = collision.gameObject.GetComponent<BlockManage>().index;
        }

        void OnCollisionExit(Collision collision)
        {
            
        }
    }
}
