using System;
using UnityEngine;
using Xunit;
public class TmpProbe
{
	[Fact]
	public void Probe()
	{
		typeof(GameplayJobTests).GetMethod("Boot", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).Invoke(null, null);
		GameObject shell = new GameObject("Shell"); ShellManager s = shell.AddComponent<ShellManager>(); s.enabled = false; s.StartTutorialGame();
		GameHost.StepUntil(delegate { return UnityEngine.Object.FindObjectOfType(typeof(DialogTutorial)) != null; }, 60);
		((DialogTutorial)UnityEngine.Object.FindObjectOfType(typeof(DialogTutorial))).Close();
		GameplayManager gm = GameplayManager.Instance;
		System.Collections.Generic.List<int> all = new System.Collections.Generic.List<int>();
		bool b = false; gm.OnStateChange += delegate(int n, int o) { b |= n == 2; all.Add(n); };
		HUDController hud = HUDController.Instance;
		string log = "";
		EngineHost.StepUntil(delegate {
			DialogBatterCentered info = (DialogBatterCentered)UnityEngine.Object.FindObjectOfType(typeof(DialogBatterCentered)); if (info != null) { info.OKAction(); UnityEngine.Object.Destroy(info.gameObject); }
			Ball ball = gm.fieldingManager.Ball;
			if (b && ball.CurrentTime() >= 0.42f) { b = false; hud.HitPressed(); Console.WriteLine("PROBE pressed at " + ball.CurrentTime() + " " + ball.Duration);
				foreach (string f in new string[]{"hitPosX","hitPosY","hitPosition","hitAngle","didHit","bSwungAtBadPitch"}) { var fi = typeof(GameplayManager).GetField(f, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Public); Console.WriteLine("PROBE " + f + "=" + (fi == null ? "?" : fi.GetValue(gm))); }
				Console.WriteLine("PROBE local " + gm.baseballSim.targetBox.WorldToLocal((Vector3)typeof(GameplayManager).GetField("hitPosition", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(gm)) + " targets " + gm.fieldingManager.Pitcher.currentHorizontalTarget + gm.fieldingManager.Pitcher.currentVerticalTarget + " end " + ball.Trajectory[ball.Trajectory.Count-1]);
			}
			LogEntry e = (LogEntry)UnityEngine.Object.FindObjectOfType(typeof(LogEntry));
			if (e != null && !log.EndsWith(e.TextLabel.text + "|")) log += e.TextLabel.text + "|";
			return all.Count > 60; }, 3000);
		Console.WriteLine("PROBE states " + string.Join(",", all));
		Console.WriteLine("PROBE log " + log.Replace("\n", " "));
	}
}
