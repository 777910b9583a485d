// Stand-in for the Live2D Cubism 2 SDK for Unity (namespaces live2d, live2d.framework): a plain renderer that keeps
// a model's parameters and textures, plays .mtn motions onto the parameters by wall-clock time, blinks the eyes and
// lets a target point follow. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace live2d
{
	public static class Live2D
	{
		public static bool initialized;
		public static void init() { initialized = true; }
	}

	public static class UtSystem
	{
		// wall-clock milliseconds
		public static long getUserTimeMSec() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	}

	public class Live2DModelUnity
	{
		// the .moc binary can't be read here; every model gets this canvas (model units)
		const float CANVAS = 1024f;

		public byte[] moc;
		public int renderMode;
		public Matrix4x4 matrix = Matrix4x4.identity;
		public readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
		readonly Dictionary<string, float> param = new Dictionary<string, float>();

		public static Live2DModelUnity loadModel(byte[] bytes) { return new Live2DModelUnity { moc = bytes }; }
		public void setRenderMode(int mode) { renderMode = mode; }
		public void setTexture(int no, Texture2D tex) { textures[no] = tex; }
		public float getCanvasWidth() { return CANVAS; }
		public float getCanvasHeight() { return CANVAS; }
		public void setMatrix(Matrix4x4 m) { matrix = m; }
		public void setParamFloat(string id, float value) { param[id] = value; }
		public float getParamFloat(string id) { return param.TryGetValue(id, out var v) ? v : 0f; }
		// no meshes to deform or draw
		public void update() { }
		public void draw() { }
	}

	// a .mtn motion: "$fps=30" and "PARAM_ID=v0,v1,..." lines, one value per frame
	public class Live2DMotion
	{
		float fps = 30;
		int frames;
		bool loop;
		readonly Dictionary<string, float[]> curves = new Dictionary<string, float[]>();

		public static Live2DMotion loadMotion(byte[] bytes)
		{
			var m = new Live2DMotion();
			foreach (var raw in Encoding.UTF8.GetString(bytes).Split('\n')) {
				var line = raw.Trim();
				int eq = line.IndexOf('=');
				if (eq <= 0 || line[0] == '#') continue;
				var key = line.Substring(0, eq).Trim();
				var val = line.Substring(eq + 1);
				if (key == "$fps") { float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out m.fps); continue; }
				if (key[0] == '$') continue;
				var parts = val.Split(',');
				var c = new float[parts.Length];
				bool ok = true;
				for (int i = 0; i < parts.Length && ok; i++) ok = float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]);
				if (!ok) continue;
				m.curves[key] = c;
				m.frames = Math.Max(m.frames, c.Length);
			}
			if (m.fps <= 0) m.fps = 30;
			return m;
		}

		public void setLoop(bool loop) { this.loop = loop; }
		public int getDurationMSec() { return (int)(frames * 1000 / fps); }
		public bool isFinished(long elapsedMSec) { return !loop && elapsedMSec >= getDurationMSec(); }

		public void apply(Live2DModelUnity model, long elapsedMSec)
		{
			if (frames == 0) return;
			int f = (int)(elapsedMSec * fps / 1000);
			f = loop ? f % frames : Math.Min(f, frames - 1);
			foreach (var c in curves) model.setParamFloat(c.Key, c.Value[Math.Min(f, c.Value.Length - 1)]);
		}
	}

	public class MotionQueueManager
	{
		Live2DMotion motion;
		long start;

		// a new motion replaces the playing one
		public void startMotion(Live2DMotion motion, bool autoDelete)
		{
			this.motion = motion;
			start = UtSystem.getUserTimeMSec();
		}

		public bool isFinished() { return motion == null || motion.isFinished(UtSystem.getUserTimeMSec() - start); }

		public void updateParam(Live2DModelUnity model)
		{
			if (motion != null) motion.apply(model, UtSystem.getUserTimeMSec() - start);
		}
	}

	// closes and opens both eyes every few seconds
	public class EyeBlinkMotion
	{
		const long CLOSING = 100, CLOSED = 50, OPENING = 150;
		long next;
		readonly System.Random rnd = new System.Random();

		public void setParam(Live2DModelUnity model)
		{
			long now = UtSystem.getUserTimeMSec();
			if (next == 0) next = now + rnd.Next(1000, 6000);
			long t = now - next;
			float open;
			if (t < 0) open = 1;
			else if (t < CLOSING) open = 1 - (float)t / CLOSING;
			else if (t < CLOSING + CLOSED) open = 0;
			else if (t < CLOSING + CLOSED + OPENING) open = (float)(t - CLOSING - CLOSED) / OPENING;
			else { open = 1; next = now + rnd.Next(1000, 6000); }
			model.setParamFloat("PARAM_EYE_L_OPEN", open);
			model.setParamFloat("PARAM_EYE_R_OPEN", open);
		}
	}
}

namespace live2d.framework
{
	// physics settings of a model (declared by SimpleModel, never loaded there)
	public class L2DPhysics { }

	// a point (-1..1) that eases toward the target given by Set, by wall-clock time
	public class L2DTargetPoint
	{
		const float SPEED = 4f; // units per second
		float x, y, tx, ty;
		long last;

		public void Set(float x, float y) { tx = x; ty = y; }
		public float getX() { return x; }
		public float getY() { return y; }

		public void update()
		{
			long now = UtSystem.getUserTimeMSec();
			float step = last == 0 ? 0 : Math.Min(now - last, 100) / 1000f * SPEED;
			last = now;
			x += Math.Clamp(tx - x, -step, step);
			y += Math.Clamp(ty - y, -step, step);
		}
	}
}
