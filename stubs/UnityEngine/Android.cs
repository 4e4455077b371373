// Stand-in for Android billing through UnityEngine.AndroidJavaClass / AndroidJavaObject.
// A purchase ("onPay") answers unpaid: nothing is called back. Only a test's own call to SetPaid
// makes it answer paid, which sends "AndroidCallBack" to the object named "callback".
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static bool _paid;
		public string className { get; private set; }
		public int payments { get; private set; }

		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>For tests only: whether billing answers paid.</summary>
		public static void SetPaid(bool paid) { _paid = paid; }

		public void Call(string methodName, params object[] args)
		{
			if(methodName != "onPay") return;
			payments++;
			if(!_paid) return;
			GameObject callback = GameObject.Find("callback");
			if(callback != null) callback.SendMessage("AndroidCallBack");
		}

		public T GetStatic<T>(string fieldName) where T : class
		{
			return typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className + "." + fieldName) as T : null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
