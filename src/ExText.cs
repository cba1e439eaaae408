using UnityEngine;
using System.Collections.Generic;

// 폰트 출력
//  - 텍스트 테이블의 아이디만 입력하면, 언어 셋팅에 맞게 출력
//  - 언어만 변경하여도 UI 구조는 바뀌지 않음
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ExText : MonoBehaviour
{
	public int textIdx;					// 텍스트 테이블 index

	// inspector에서 할당할 변수들
	public string _text = null;					// 출력될 텍스트
	public ExFont _font = null;					// 폰트
	public Color _defaultColor = Color.white;	// 기본 색상 정보
	public HAlign _hAlign = HAlign.Center;		// 디폴트는 중앙

	// 세로축 정렬 스타일
	public enum VAlign
	{
		Top, Center, Bottom
	};
	public VAlign _vAlign = VAlign.Center;		// 디폴트는 중앙

	private Mesh _mesh = null;					// 마지막 갱신에서 만든 메시

	// 텍스트 갱신
	public void SetText(string t)
	{
		_text = t;
		RefreshMesh();   // 폰트 메시를 갱신한다
	}

	// 시작
	void Start()
	{
		if(TextDB.Instance()) {
			_text = TextDB.Instance().GetString(textIdx);
		}
		else {
			Debug.LogWarning("You have to check about TextDB in Scene.");
		}
		
		MeshRenderer renderer_ = GetComponent<MeshRenderer>();
		if(renderer_.sharedMaterials.Length == 0)
			renderer_.sharedMaterials = _font._materials;

		RefreshMesh();  // 폰트 메시 갱신
	}

	// 텍스트 자동 갱신(frame by frame)
	void Update()
	{
		// play 모드가 아닌경우에만 갱신한다.
		if (Application.isPlaying)
			return;

		MeshRenderer renderer_ = GetComponent<MeshRenderer>();
		if (renderer_.sharedMaterials.Length == 0)
			renderer_.sharedMaterials = _font._materials;

		RefreshMesh();  // 폰트 메시를 갱신한다
	}

	// 폰트 메시를 갱신한다
	void RefreshMesh()
	{
		if (_font == null)
			return;

		Mesh mesh_ = new Mesh();

		// 버퍼를 준비한다
		List<Vector3> vertexList = new List<Vector3>();		// 정점 리스트
		List<Vector2> uvList = new List<Vector2>();			// uv 리스트
		List<Color> colorList = new List<Color>();			// 색상 리스트
		// One triangle list per font page; a glyph's subMesh value must be below the page count or
		// indexing fails.
		List<int>[] subMeshTriangleList = new List<int>[ _font._xmlFontElement._common._pageCount ];
		for (int i = 0; i < subMeshTriangleList.Length; i++)
			subMeshTriangleList[i] = new List<int>();

		// 전체 행의 수 만큼 반복한다
		float offset_y = 0;
		int nLineCount = 0;		// 몇번째 라인인가?

		// 텍스트가 없는 경우 처리
		if (_text == null) {
			// Returning here leaves the previous mesh on the filter, and this log needs TextDB in
			// the scene.
			Debug.Log("you have to check text idx [" + textIdx + "] and [" + TextDB.Instance().GetCurrentLanguage() + "]");
			return;
		}
		
		// Lines are split on a single backslash, so a literal "\n" typed into the text table
		// becomes a break; each later piece then starts with the leftover 'n', which is dropped.
		string[] strSeparatorArray = _text.Split(new char[] { '\\' });
		foreach (string text in strSeparatorArray)
		{
			string inner_txt = text;

			// Text에서 '\n'이 표시되는 것을 막음.
			if (nLineCount++ != 0 && text.Length > 0 && text[0] == 'n') {
				inner_txt = inner_txt.Substring(1);
			}

			// 전체 행의 길이를 구해둔다. HCenter, HRight 정렬에 필요하다.
			// y is the height of the whole block: one unit for the first line, 1.2 for each further one.
			Vector2 lineSize = new Vector2(0, 1 + 1.2f * (strSeparatorArray.Length - 1));
			foreach (char c in inner_txt)	// "abcde"하나의 행을 구성한다.
			{
				ExChrInfo info_;
				// Characters missing from the font are skipped both here and in MakeVertex, so the
				// measured width matches what is drawn.
				if (!_font._charPresets.TryGetValue((int)c, out info_))	// 출력문자 c에 대한 ExChrInfo 구조체를 dic에서 얻어온다
					continue;

				// 사이즈 값을 추가한다
				lineSize.x += info_.xAdvance;
			}

			// 행 시작 좌표를 정한다.
			Vector2 lineOffset = new Vector2();
			switch (_hAlign)
			{
				case HAlign.Right:  // 우측 정렬
					lineOffset.x = -lineSize.x;
					break;
				case HAlign.Center:	// 중앙 정렬
					lineOffset.x = lineSize.x * -.5f;
					break;
			}
			// Every line gets the same vertical offset from the block height, so Center and Bottom
			// place the whole block.
			switch (_vAlign)
			{
				case VAlign.Bottom: // 하단 정렬
					lineOffset.y = lineSize.y;
					break;
				case VAlign.Center: // 중앙 정렬
					lineOffset.y = lineSize.y * .5f;
					break;
			}

			// 출력될 문자에 대한 버텍스 데이터를 만들어둔다.
			MakeVertex(ref vertexList, ref uvList, ref colorList, ref subMeshTriangleList, ref lineOffset, ref inner_txt, offset_y);
			// Each line is placed 1.2 units lower; three lines sit at y 0, -1.2 and -2.4 before
			// alignment.
			offset_y += -1.2f;
		}

		// Meash를 구성한다.
		mesh_.vertices = vertexList.ToArray();
		mesh_.uv = uvList.ToArray();
		mesh_.colors = colorList.ToArray();

		// MeshRenderer에 등록할 material이 여러개인 경우 subMeshCount를 지정해줘야 한다
		mesh_.subMeshCount = _font._xmlFontElement._common._pageCount;
		for (int i = 0; i < subMeshTriangleList.Length; i++)
		{
			// Empty pages are not given triangles, so unused materials draw nothing.
			if (subMeshTriangleList[i].Count > 0)
				mesh_.SetTriangles(subMeshTriangleList[i].ToArray(), i);
		}

		// The mesh of the last refresh is released, not left behind when the new one replaces it.
		if (_mesh != null)
			DestroyImmediate(_mesh);
		_mesh = mesh_;

		MeshFilter filter_ = GetComponent<MeshFilter>();
		filter_.mesh = mesh_;
	}

	// 문자에 대한 버텍스 생성
	void MakeVertex(ref List<Vector3> vertexList, ref List<Vector2> uvList, ref List<Color> colorList, ref List<int>[] subMeshTriangleList, ref Vector2 lineOffset, ref string _text, float yOffset)
	{
		foreach(char c in _text)
		{
			ExChrInfo info_;
			if (!_font._charPresets.TryGetValue((int)c, out info_))
				continue;

			// 문자 1개는vertex 4개, triangle 6개로 구성된다
			// 정점 index를 얻어둔다
			int nBaseIndex = vertexList.Count;

			// Two triangles per glyph, (0,1,2) and (1,3,2), over the four corners added below in
			// that same order.
			List<int> triangleList_ = subMeshTriangleList[info_.subMesh];
			triangleList_.Add(nBaseIndex);
			triangleList_.Add(nBaseIndex + 1);
			triangleList_.Add(nBaseIndex + 2);
			triangleList_.Add(nBaseIndex + 1);
			triangleList_.Add(nBaseIndex + 3);
			triangleList_.Add(nBaseIndex + 2);

			// vertex 리스트를 추가한다
			Vector2 off1 = new Vector2(lineOffset.x + info_.offset1.x, lineOffset.y - info_.offset1.y);
			Vector2 off2 = new Vector2(lineOffset.x + info_.offset2.x, lineOffset.y - info_.offset2.y);
			off1.y += yOffset;
			off2.y += yOffset;

			vertexList.Add(new Vector2(off1.x, off1.y));
			vertexList.Add(new Vector2(off2.x, off1.y));
			vertexList.Add(new Vector2(off1.x, off2.y));
			vertexList.Add(new Vector2(off2.x, off2.y));


			// 다음 위치를 계산한다
			lineOffset.x += info_.xAdvance;

			// uv 좌표 계산
			Vector2 uv11 = new Vector2(info_.uv1.x, info_.uv2.y);	// left bottom
			Vector2 uv21 = new Vector2(info_.uv2.x, info_.uv2.y);	// right bottom
			Vector2 uv12 = new Vector2(info_.uv1.x, info_.uv1.y);	// left top
			Vector2 uv22 = new Vector2(info_.uv2.x, info_.uv1.y);	// right top
			uvList.Add(uv11);
			uvList.Add(uv21);
			uvList.Add(uv12);
			uvList.Add(uv22);

			// 컬러 정보 계산
			Color c_ = _defaultColor;
			colorList.Add(c_);
			colorList.Add(c_);
			colorList.Add(c_);
			colorList.Add(c_);
		}
	}

	// 가로축 정렬 스타일
	public enum HAlign {
		Left, Center, Right
	};
}
