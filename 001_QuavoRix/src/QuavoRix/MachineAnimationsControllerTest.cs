/*
 * Drives the sibling MachineAnimationsController with random draws in a loop. Setting execute runs
 * Test on the next Update. Each run cancels a pending repeat, draws five normal numbers and one
 * quavorix number, and sets the session end testLoopDelay seconds ahead. It then passes the draw
 * on and queues Test again through Delayed.Action.
 */
using UnityEngine;

namespace QuavoRix
{
    public class MachineAnimationsControllerTest : MonoBehaviour
    {
        public bool execute = true;
        public int testLoopDelay = 20;

        MachineAnimationsController controller;
        int[] testNumbers;
        bool testAnimate;
        Delayed.Action testLoopAction;
        

        public BetView bw;

        private void Update()
        {
            if (execute)
            {
                Test();
                execute = false;
            }
        }
        

        public void Test()
        {
            if(testLoopAction != null)
            {
                testLoopAction.CancelAction();
            }
            if(controller == null)
            {
                controller = GetComponent<MachineAnimationsController>();
            }

            testNumbers = new int[6];
            for(int i=0; i < 5; i++)
            {
                testNumbers[i] = Rand.GetInt(1, 29);
            }
            testNumbers[5] = Rand.GetInt(1, 10);


            controller.session.SetSessionEndTime(System.DateTime.UtcNow.Add(System.TimeSpan.FromSeconds(testLoopDelay)));
            // The first run is not animated. testAnimate is set to true only afterwards, so later
            // runs animate.
            controller.SetNewNumbers(testNumbers, testAnimate);

            testAnimate = true;
            testLoopAction = new Delayed.Action(Test, testLoopDelay);
        }

        private void OnDestroy()
        {
            if(testLoopAction != null)
            {
                testLoopAction.CancelAction();
            }
        }
    }
}
