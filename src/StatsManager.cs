/*
 * Times the gaps between RegStart and RegEnd, keeping count, total, average, fastest, slowest and
 * latest. Update only adds to currTime once the first RegEnd has armed timing, so that first call
 * records nothing.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
	float prevTime;
	float avgTime;
	float fastest=1000f;
	float slowest;
	float currTime;
	int numEntries;
	
	float totalTime;

	bool begin = false;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(begin)
		{ 
			currTime += Time.deltaTime;
		
		}
	}
	
	public void Reset()
	{
		begin = false;
		prevTime=0f;
		avgTime=0f;
		currTime=0f;
		fastest=1000f;
		slowest=0f;
		numEntries=0;
		totalTime = 0;
	}
	
	public void RegStart()
	{
		currTime = 0;
	}
	
	/// <summary>
	/// For example, gaps of 2 s and 4 s give a total of 6, an average of 3, fastest 2 and slowest
	/// 4. Fastest starts at 1000, so the first real gap replaces it.
	/// </summary>
	public void RegEnd()
	{
		if(begin)
		{
			totalTime += currTime;
			numEntries++;

			avgTime = totalTime / numEntries;

			if(currTime < fastest)
			{
				fastest= currTime;
			}

			if(currTime > slowest)
			{
				slowest = currTime;
			}

			prevTime = currTime;

		}
		begin = true;
	}
}
