/*
 * Logs msg to Unity with the saved scene tag in front: tag "1b" and msg "hit" give "[1b] hit".
 */
using UnityEngine;

namespace BRIRIVEL
{
    public class BRIRIVELDebug
    {
        public static void Log(string msg, bool useSceneTag = true)
        {
            Debug.Log((useSceneTag ? "[" + BRIRIVELConst.GetSceneTag() + "]" : "")+ " " + msg);
        }
    }
}
