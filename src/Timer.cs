using UnityEngine;
using System;

/// <summary>
/// Countdown in seconds, advanced only when TimeUpdate is called.
/// </summary>
public class Timer
{
	DateTime sdate;
	double wtime;
		
	public Timer() {
		// Starts at zero, so TimeUpdate is true at once.
		Reset(0);	
	}
	public void Reset(double time) {
		sdate = DateTime.Now;
		wtime = time;
	}
	//갱신	
	public bool TimeUpdate() {
		DateTime currentDate = DateTime.Now;
		// Subtracts time since the last call. wtime can go below zero.
		wtime -= (currentDate - sdate).TotalSeconds;
		sdate = currentDate;		
		return (wtime <= 0);
	}
	
	//시간 남은 시간 초단위로 얻기
	public double CoolTime() {
		return wtime;
	}
	
	//남은 시간 시 얻기
	public int Hours {
		get {
			return (int)wtime/60/60;
		}
	}	
	//남은 시간 분 얻기
	public int Minutes {
		get {
			// Total minutes, not minutes past the hour: 4500 s shows "75:00" in Time.
			return (int)wtime/60;
		}
	}	
	//남은 시간 초 얻기
	public int Seconds {
		get {
			return (int)wtime%60;
		}	
	}
	
	//시간 얻기 [분 : 초 ] 준비 완료 창에 사용
	public string Time {
		get {
			return string.Format("{0:D2}:{1:D2}", Minutes, Seconds);
		}
	}
	//비행선 보상 시간 얻기 [시 : 분]
	public string FullTime {
		get {
			// 3725 s gives "01:02".
			return string.Format("{0:D2}:{1:D2}", Hours, Minutes % 60);
		}
	}	
	public int TimeMinutes {
		get {
			return Minutes;
		}
	}	
}
