/*
 * Defines an empty MonoBehaviour and a collection of leaving players, each item holding only a
 * username, with a lazily located scene instance for the collection.
 */
using UnityEngine;

public class Leavin : MonoBehaviour
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}

namespace QuavoRix
{
   public class LeavingPlayerData : UICollectionItemDataBase
   {
      public string username;

      /// <summary>
      /// The dump string is just the username.
      /// </summary>
      public override string GetDumpString()
      {
         return username;
      }
   }

   public class LeavingPlayersData : UICollectionBase
   {
      static LeavingPlayersData _instance;
      /// <summary>
      /// Found with FindObjectOfType on first access and cached; while none exists, each access
      /// searches again and returns null.
      /// </summary>
      public static LeavingPlayersData instance
      {
         get
         {
            if(_instance == null)
               _instance = FindObjectOfType<LeavingPlayersData>();

            return _instance;
         }
      }
   }
}
