// Stand-in for Vectrosity (not Vectrosity): lines and points keep their points, colours, width and material and draw nothing.
using System;
using System.Buffers.Binary;
using UnityEngine;

namespace Vectrosity {
	public enum LineType { Continuous, Points }
	public enum Joins { Fill, Weld, None }

	public class VectorLine {
		public static Camera canvasCamera { get; private set; }

		public string name;
		public Vector3[] points3;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public Transform drawTransform;
		public bool active = true;
		public bool autoDraw;
		private Color32[] colors;

		public VectorLine(string _name, Vector3[] _points, Material _material, float _width, LineType _lineType, Joins _joins) {
			name = _name;
			points3 = _points ?? new Vector3[0];
			material = _material;
			lineWidth = _width;
			lineType = _lineType;
			joins = _joins;
			colors = new Color32[points3.Length];
			SetColor(Color.white);
		}

		public Color color {
			get { return colors.Length > 0 ? (Color)colors[0] : Color.white; }
			set { SetColor(value); }
		}

		public void SetColor(Color _color) {
			for (int i = 0; i < colors.Length; i++) {
				colors[i] = _color;
			}
		}

		public void SetColors(Color32[] _colors) {
			if (_colors != null) {
				Array.Copy(_colors, colors, Math.Min(_colors.Length, colors.Length));
			}
		}

		public void Resize(int _count) {
			_count = Math.Max(0, _count);
			Vector3[] points = points3;
			Array.Resize(ref points, _count);
			points3 = points;
			Array.Resize(ref colors, _count);
		}

		/// <summary>
		/// Draw is empty in this stub, unlike Vectrosity, where it builds and renders the line.
		/// </summary>
		public void Draw() { }
		/// <summary>
		/// Here it only sets autoDraw, unlike Vectrosity, where Draw3DAuto keeps the line redrawn
		/// every frame.
		/// </summary>
		public void Draw3DAuto() { autoDraw = true; }

		public static void SetCanvasCamera(Camera _camera) { canvasCamera = _camera; }

		// Little-endian floats, three per point; a length that is not a multiple of 12 is an error.
		public static Vector3[] BytesToVector3Array(byte[] _bytes) {
			if (_bytes == null || _bytes.Length % 12 != 0) {
				Debug.LogError("VectorLine.BytesToVector3Array: the byte array must hold a multiple of 12 bytes");
				return null;
			}
			Vector3[] points = new Vector3[_bytes.Length / 12];
			ReadOnlySpan<byte> span = _bytes;
			for (int i = 0; i < points.Length; i++) {
				points[i] = new Vector3(
					BinaryPrimitives.ReadSingleLittleEndian(span.Slice(i * 12)),
					BinaryPrimitives.ReadSingleLittleEndian(span.Slice(i * 12 + 4)),
					BinaryPrimitives.ReadSingleLittleEndian(span.Slice(i * 12 + 8)));
			}
			return points;
		}
	}

	public class VectorPoints : VectorLine {
		public VectorPoints(string _name, Vector3[] _points, Material _material, float _width)
			: base(_name, _points, _material, _width, LineType.Points, Joins.None) { }
	}
}
