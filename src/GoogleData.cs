/*
 * Serializable save record whose fields start at -1, which GooglePlayer treats as not yet set.
 */
using UnityEngine;

public class GoogleData {
	public class GGData
	{
		public long id;		
		public int startTime;
		public int[] reserved = new int[3];

		public GGData()
		{			
			id = -1;
			startTime = -1;
			reserved[0] = -1;
			reserved[1] = -1;
			reserved[2] = -1;			
		}
	}

	public GGData ggData;
	
	public GoogleData()
	{
		ggData = new GGData();
	}

	
}
