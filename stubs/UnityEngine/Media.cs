// Stand-in for Unity's sound, animation, camera and texture: AudioClip, AudioSource, Animator,
// Camera, Texture2D. Nothing is heard or rendered; what would be is printed.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() => Console.WriteLine("[" + name + "] plays " + clip?.name);
		public void Stop() => Console.WriteLine("[" + name + "] stops " + clip?.name);
		public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("[" + name + "] plays " + oneShot?.name);
	}

	// The integer parameter names the state. The scene builder gives each state its clip's events
	// (time, method); they are sent as the clip plays, from the moment the object is enabled or the
	// state changes.
	public class Animator : Behaviour
	{
		public Dictionary<int, (float time, string method)[]> clips = new Dictionary<int, (float, string)[]>();
		int state;
		float time;

		void OnEnable()
		{
			time = 0;
		}

		void Update()
		{
			float from = time;
			time += Time.deltaTime;
			if (clips.TryGetValue(state, out var events))
				foreach (var e in events.Where(e => e.time >= from && e.time < time))
					gameObject.SendMessage(e.method);
		}

		public void SetInteger(string name, int value)
		{
			Console.WriteLine("[" + this.name + "] " + name + " = " + value);
			if (value != state)
			{
				state = value;
				time = 0;
			}
		}
	}

	// An orthographic camera at its transform, looking down the z axis.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main => Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float width = rect.width * Screen.width, height = rect.height * Screen.height;
			float pixelsPerUnit = height / (2 * orthographicSize);
			Vector3 d = position - transform.position;
			return new Vector3(rect.x * Screen.width + width / 2 + d.x * pixelsPerUnit, rect.y * Screen.height + height / 2 + d.y * pixelsPerUnit, d.z);
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
	}

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		// A valid PNG of the texture's size, blank, since nothing is rendered.
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal))
				for (int y = 0; y < height; y++)
					z.Write(new byte[1 + width * 3]);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			var crc = new Crc32();
			crc.Append(head.AsSpan(4));
			crc.Append(data);
			var sum = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(sum, crc.GetCurrentHashAsUInt32());
			png.Write(head);
			png.Write(data);
			png.Write(sum);
		}
	}
}
