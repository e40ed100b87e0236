/*
 * Fills hash tables supplied by the caller with translations for one culture, each entry keyed by
 * the English text it replaces. PopulateTables reads the current culture's name and hands it to
 * PopulateTablesForCulture, which picks a branch by the name's prefix. English names, and names
 * matching no branch, leave all four tables untouched. Names starting with "ja" get Japanese text
 * in the description, category and string tables, plus one inner table per dialog, stored in the
 * dialog table under that dialog's name. Every entry goes in through Hashtable.Add, so the tables
 * are expected to start out empty.
 */
using System;
using System.Resources;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
	{
	/// <summary>
	/// Holds only static methods and no state of its own. The caller owns the tables passed in, and
	/// whatever this class adds stays in them after the call returns.
	/// </summary>
	internal class LocalizationTables
	{
		#region Class initialize

		/// <summary>
		/// Chooses the culture for the caller. The four tables must be non-null only when the
		/// Japanese branch runs, because only that branch adds to them; for every other culture
		/// they are never touched.
		/// </summary>
		internal static void PopulateTables(Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable dialogs)
		{
            // The culture is read at call time from CultureInfo.CurrentCulture, the current
            // thread's culture. A thread set to "ja-JP" takes the Japanese branch, while "en-US"
            // or "de-DE" adds nothing.
            LocalizationTables.PopulateTablesForCulture(descriptions, categories, strings, dialogs, CultureInfo.CurrentCulture.Name);
		}

        /// <summary>
        /// Lets a caller name the culture directly, apart from the thread's setting. cultureName
        /// must not be null, because StartsWith is called on it. An empty name, which is what the
        /// invariant culture has, matches neither prefix and returns with nothing added.
        /// </summary>
        internal static void PopulateTablesForCulture(Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable dialogs, string cultureName)
        {
            #region en, ja

            // This is a prefix test, so "en", "en-US" and "en-GB" all end here. The keys are
            // already written in English, so there is nothing to translate for these cultures.
            if (cultureName.StartsWith("en"))
            {
                // The early exit leaves all four tables exactly as the caller passed them.
                return;
            }
            // Matches "ja" and "ja-JP". Because the test is a plain prefix, any other culture name
            // that begins with these two letters lands here as well.
            if (cultureName.StartsWith("ja"))
            {
                // Hashtable.Add throws ArgumentException on a key that is already present. Two
                // entries here with identical English text, or a second call on tables already
                // filled, therefore fails partway and leaves the entries added before it in place.
                descriptions.Add("Gets the width of the page in logical pixel unit.", "ページの幅を論理ピクセル単位で取得します。");
                // Each key is a whole English sentence compared as an exact, case-sensitive
                // string. A key must be edited in step with the English text it translates,
                // punctuation and spacing included, or the two no longer match.
                descriptions.Add("Gets the height of the page in logical pixel unit.", "ページの高さを論理ピクセル単位で取得します。");
                descriptions.Add("Gets or sets the world transformation for this page.", "このページに対するワールド変換を取得または設定します。");
                descriptions.Add("Draws a line connecting the two points specified by coordinate pairs.", "座標ペアで指定される２点を結ぶ線を描画します。");
                // The Point and PointF overloads differ only by the type name inside the sentence,
                // so each needs its own entry. The translations keep type names in Latin letters,
                // matching the API names.
                descriptions.Add("Draws a series of line segments that connect an array of Point structures.", "Point 構造体の配列を結ぶ一連の線分を描画します。");
                descriptions.Add("Draws a series of line segments that connect an array of PointF structures.", "PointF 構造体の配列を結ぶ一連の線分を描画します。");
                descriptions.Add("Draws a polygon defined by an array of Point structures.", "Point 構造体の配列で定義される多角形を描画します。");
                descriptions.Add("Draws a polygon defined by an array of PointF structures.", "PointF 構造体の配列で定義される多角形を描画します。");
                descriptions.Add("Draws a rectangle specified by a Rectangle structure.", "Rectangle 構造体で指定される四角形を描画します。");
                descriptions.Add("Draws a rectangle specified by a RectangleF structure.", "RectangleF 構造体で指定される四角形を描画します。");
                // Each shape has a Rectangle entry, a RectangleF entry and a coordinate-pair
                // entry, in that order. The same pattern repeats below for ellipses, arcs, pies
                // and chords.
                descriptions.Add("Draws a rectangle specified by a coordinate pair, a width, and a height.", "幅と高さの座標ペアで指定される四角形を描画します。");
                descriptions.Add("Draws a round corner rectangle specified by a Rectangle structure.", "Rectangle 構造体で指定される角丸四角形を描画します。");
                descriptions.Add("Draws a round corner rectangle specified by a RectangleF structure.", "RectangleF 構造体で指定される角丸四角形を描画します。");
                descriptions.Add("Draws a series of rectangles specified by Rectangle structures.", "Rectangle 構造体で指定される一連の四角形を描画します。");
                descriptions.Add("Draws a series of rectangles specified by RectangleF structures.", "RectangleF 構造体で指定される一連の四角形を描画します。");
                descriptions.Add("Draws an ellipse specified by a bounding Rectangle structure.", "境界の Rectangle 構造体で指定される楕円形を描画します。");
                descriptions.Add("Draws an ellipse specified by a bounding RectangleF structure.", "境界の RectangleF 構造体で指定される楕円形を描画します。");
                descriptions.Add("Draws an ellipse defined by a bounding rectangle specified by a pair of coordinates, a height, and a width.", "高さと幅の座標ペアで指定される境界の四角形によって定義される楕円形を描画します。");
                descriptions.Add("Draws an arc representing a portion of an ellipse specified by a Rectangle structure.", "Rectangle 構造体で指定される楕円形の一部分を表す円弧を描画します。");
                descriptions.Add("Draws an arc representing a portion of an ellipse specified by a RectangleF structure.", "RectangleF 構造体で指定される楕円形の一部分を表す円弧を描画します。");
                descriptions.Add("Draws an arc representing a portion of an ellipse specified by a pair of coordinates, a width, and a height.", "高さと幅の座標ペアで指定される楕円形の一部分を表す円弧を描画します。");
                descriptions.Add("Draws a pie shape defined by an ellipse specified by a Rectangle structure and two radial lines.", "Rectangle 構造体と２つの半径で指定される楕円形で定義される扇形を描画します。");
                descriptions.Add("Draws a pie shape defined by an ellipse specified by a RectangleF structure and two radial lines.", "RectangleF 構造体と２つの半径で指定される楕円形で定義される扇形を描画します。");
                descriptions.Add("Draws a pie shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.", "幅と高さの座標ペアおよび２つの半径で指定される楕円形で定義される扇形を描画します。");
                descriptions.Add("Draws a chord shape defined by an ellipse specified by a Rectangle structure and two radial lines.", "Rectangle 構造体と２つの半径で指定される楕円形で定義される弦形を描画します。");
                descriptions.Add("Draws a chord shape defined by an ellipse specified by a RectangleF structure and two radial lines.", "RectangleF 構造体と２つの半径で指定される楕円形で定義される弦形を描画します。");
                descriptions.Add("Draws a chord shape defined by an ellipse specified by a coordinate pair, a width, and a height and two radial lines.", "高さと幅の座標ペアおよび２つの半径で指定される楕円形で定義される弦形を描画します。");
                // This key contains the non-ASCII letter é. Source text spelling it as a plain e,
                // or as e followed by a combining accent, is a different string to the hash table
                // and finds no entry.
                descriptions.Add("Draws a Bézier spline defined by four Point structures.", "４つの Point 構造体で定義されるベジェ曲線を描画します。");
                descriptions.Add("Draws a Bézier spline defined by four PointF structures.", "４つの PointF 構造体で定義されるベジェ曲線を描画します。");
                descriptions.Add("Draws a Bézier spline defined by four ordered pairs of coordinates that represent points.", "順序付けられた４点の座標によって定義されるベジェ曲線を描画します。");
                descriptions.Add("Draws a series of Bézier splines from an array of Point structures.", "Point 構造体によって指定されるベジェ曲線を描画します。");
                descriptions.Add("Draws a series of Bézier splines from an array of PointF structures.", "PointF 構造体によって指定されるベジェ曲線を描画します。");
                descriptions.Add("Draws a GraphicsPath object.", "GraphicsPath オブジェクトを描画します。");
                // Fill entries mirror the draw entries above sentence for sentence. Each is still
                // a separate key, because its English wording differs.
                descriptions.Add("Fills the interior of a rectangle specified by a Rectangle structure.", "Rectangle 構造体によって指定される四角形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a rectangle specified by a RectangleF structure.", "RectangleF 構造体によって指定される四角形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a rectangle specified by a pair of coordinates, a width, and a height.", "幅と高さの座標ペアで指定される四角形の内部を塗りつぶします。");
                descriptions.Add("Fills a round corner rectangle specified by a Rectangle structure.", "Rectangle 構造体で指定される角丸四角形の内部を塗りつぶします。");
                descriptions.Add("Fills a round corner rectangle specified by a RectangleF structure.", "RectangleF 構造体で指定される角丸四角形の内部を塗りつぶします。");
                descriptions.Add("Fills a series of rectangles specified by Rectangle structures.", "Rectangle 構造体で指定される一連の四角形の内部を塗りつぶします。");
                descriptions.Add("Fills a series of rectangles specified by RectangleF structures.", "RectangleF 構造体で指定される一連の四角形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of an ellipse defined by a bounding rectangle specified by a Rectangle structure.", "Rectangle 構造体で指定される境界長方形によって指定される楕円形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of an ellipse defined by a bounding rectangle specified by a RectangleF structure.", "RectangleF 構造体で指定される境界長方形によって指定される楕円形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of an ellipse defined by a bounding rectangle specified by a pair of coordinates, a width, and a height.", "幅と高さの座標ペアで指定される境界長方形によって指定される楕円形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a polygon defined by an array of points specified by Point structures.", "Point 構造体で指定される点の配列によって指定される多角形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a polygon defined by an array of points specified by PointF structures.", "PointF 構造体で指定される点の配列によって指定される多角形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a pie section defined by an ellipse specified by a Rectangle structure and two radial lines.", "Rectangle 構造体および２つの半径で指定される楕円形によって指定される扇形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a pie section defined by an ellipse specified by a RectangleF structure and two radial lines.", "RectangleF 構造体および２つの半径で指定される楕円形によって指定される扇形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a pie section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial lines.", "幅と高さの座標ペアおよび２つの半径で指定される楕円形によって指定される扇形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a chord defined by an ellipse specified by a Rectangle structure.", "Rectangle 構造体で指定される楕円形によって定義される弦形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a chord defined by an ellipse specified by a RectangleF structure.", "RectangleF 構造体で指定される楕円形によって定義される弦形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a chord section defined by an ellipse specified by a pair of coordinates, a width, and a height and two radial angle.", "幅と高さの座標ペアおよび２つの半径で指定される楕円形によって定義される弦形の内部を塗りつぶします。");
                descriptions.Add("Fills the interior of a GraphicsPath object.", "GraphicsPath オブジェクトの内部を塗りつぶします。");
                // Image, icon and text drawing entries follow. Type names such as Brush, Font and
                // StringFormat stay untranslated so they still match the members they refer to.
                descriptions.Add("Draws the specified Image object at the specified location and with the original size.", "指定した場所にオリジナルのサイズで、指定した Image オブジェクトを描画します。");
                descriptions.Add("Draws the image represented by the specified Icon object within the area specified by a Rectangle structure.", "Rectangle 構造体で指定した領域内に、指定した Icon オブジェクトで表されるイメージを描画します。");
                descriptions.Add("Draws the specified text string at the specified location with the specified Brush and Font objects.", "指定した場所に指定した Brush および Font オブジェクトで、指定したテキスト文字列を描画します。");
                descriptions.Add("Draws the specified text string at the specified location with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.", "指定した場所に指定した Brush および Font オブジェクトで、指定した StrignFormat オブジェクトの書式属性を用いて、指定したテキスト文字列を描画します。");
                descriptions.Add("Draws Html string.", "HTML 文字列を描画します。");
                descriptions.Add("Measures the specified string when drawn with the specified Font object  and formatted with the specified StringFormat object.", "指定した StringFormat オブジェクトを用いて書式付けして、指定した Font オブジェクトを用いて描画するとき、指定した文字列を測定します。");
                descriptions.Add("Measures the specified string when drawn with the specified Font object.", "指定した Font オブジェクトで描画するとき、指定した文字列を測定します。");
                // Overloads with and without an order argument have separate sentences, and so
                // separate keys. The pairs for rotation and scaling follow the same scheme.
                descriptions.Add("Multiplies the world transformation of this page object and specified the Matrix object.", "このページオブジェクトのワールド変換および指定された Matrix オブジェクトの積を計算します。");
                descriptions.Add("Multiplies the world transformation of this page object and specified the Matrix object in the specified order.", "このページオブジェクトのワールド変換および指定された順序で指定された Matrix オブジェクトの積を計算します。");
                descriptions.Add("Resets the world transformation matrix of this page object to the identity matrix.", "このページオブジェクトのワールド変換行列を単位行列へリセットします。");
                descriptions.Add("Applies the specified rotation to the transformation matrix of this page object.", "このページオブジェクトのトランスフォーム行列へ指定した回転を適用します。");
                descriptions.Add("Applies the specified rotation to the transformation matrix of this page object in the specified order.", "このページオブジェクトのトランスフォーム行列へ指定した回転を指定した順に適用します。");
                descriptions.Add("Applies the specified scaling operation to the transformation matrix of this page object by prepending it to the object's transformation matrix.", "オブジェクトの変換行列を準備して、このページオブジェクトのトランスフォーム行列へ指定した倍率操作を適用します。");
                descriptions.Add("Applies the specified scaling operation to the transformation matrix of this page object in the specified order.", "このページオブジェクトのトランスフォーム行列へ、指定した倍率操作を指定した順に適用します。");
                descriptions.Add("Applies the specified translation to the transformation matrix of this page object in the specified order.", "このページオブジェクトのトランスフォーム行列へ、指定した変換を指定した順に適用します。");

                // Canvas entries start here. The blank lines only group entries by the type they
                // describe; a Hashtable keeps no order, so moving an entry changes nothing.
                descriptions.Add("Gets or sets the width of the canvas.", "キャンバスの幅を設定または取得します。");
                descriptions.Add("Gets or sets the height of the canvas.", "キャンバスの高さを設定または取得します。");
                descriptions.Add("Clears all the content of the canvas.", "キャンバスの内容をすべてクリアします。");
                descriptions.Add("Renders the flash content to a SWF file.", "SWF ファイルにフラッシュの内容をレンダリングします。");
                descriptions.Add("Renders the flash content to a memory stream.", "メモリストリームにフラッシュの内容をレンダリングします。");

                // The movie constructor overloads differ only at the end of the sentence, and each
                // ending makes a distinct key.
                descriptions.Add("Initialize a new instance of C1FlashMovie object.", "C1FlashMovie オブジェクトの新規インスタンスを初期化します。");
                descriptions.Add("Initialize a new instance of C1FlashMovie object with the specified width and height.", "C1FlashMovie オブジェクトの新規インスタンスを指定した幅と高さで初期化します。");
                descriptions.Add("Initialize a new instance of C1FlashMovie object with the specified width, height and frame rate.", "C1FlashMovie オブジェクトの新規インスタンスを指定した幅と高さおよびフレームの比率で初期化します。");
                descriptions.Add("Gets or sets the frame rate of the movie.", "ムービーのフレーム率を設定または取得します。");
                descriptions.Add("Gets or sets the width of the movie.", "ムービーの幅を設定または取得します。");
                descriptions.Add("Gets or sets the height of the movie.", "ムービーの高さを設定または取得します。");
                descriptions.Add("Gets a frame object from the index.", "インデックスからフレームオブジェクトを取得します。");
                descriptions.Add("Cleans the movie.", "ムービーをクリーンアップします。");

                // Slide entries cover pages, navigation buttons, header, footer, page numbers and
                // rendering. Each one needs the exact English sentence as its key.
                descriptions.Add("Initialize a new instance of C1FlashSlide object.", "C1FlashSlide オブジェクトの新規インスタンスを初期化します。");
                descriptions.Add("Cleans all the slide pages.", "スライドのページをすべてクリーンアップします。");
                descriptions.Add("Gets or sets the buttion image index, this property is used for persisting and not visible for user.", "ボタンイメージのインデックスを設定または取得します。このプロパティは存在しますが、ユーザーには非表示です。");
                descriptions.Add("Gets or sets the layout information for the navigation button.", "ナビゲーションボタンに対するレイアウト情報を設定または取得します。");
                descriptions.Add("Gets or sets properties for Page Header.", "ページヘッダに対するプロパティを設定または取得します。");
                descriptions.Add("Gets or sets properties for Page Footer.", "ページフッタに対するプロパティを設定または取得します。");
                descriptions.Add("Gets or sets properties for Page Number.", "ページ数に対するプロパティを設定または取得します。");
                descriptions.Add("Gets the number of slide pages.", "スライドのページ数を取得します。");
                descriptions.Add("Gets or sets the back ground color.", "背景色を設定または取得します。");
                descriptions.Add("Gets or sets the width of the slide.", "スライドの幅を設定または取得します。");
                descriptions.Add("Gets or sets the height of the slide.", "スライドの高さを設定または取得します。");
                descriptions.Add("Gets or sets slide mode.", "スライドのモードを設定または取得します。");
                descriptions.Add("Gets or sets the interval time between pages in millisecond.", "ページ間のインターバルタイムをミリ秒で設定または取得します。");
                descriptions.Add("Adds a new slide page.", "新規のスライドページを追加します。");
                descriptions.Add("Gets a FPage object by the index.", "インデックスで FPage オブジェクトを取得します。");
                descriptions.Add("Creates the button object for First Button.", "最初のボタンに対するボタンオブジェクトを作成します。");
                descriptions.Add("Creates the button object for Previous Button.", "前へのボタンに対するボタンオブジェクトを作成します。");
                descriptions.Add("Creates the button object for Next Button.", "次へのボタンに対するボタンオブジェクトを作成します。");
                descriptions.Add("Creates the button object for Last Button.", "最後のボタンに対するボタンオブジェクトを作成します。");
                descriptions.Add("Creates the text object for page header.", "ページヘッダに対するテキストオブジェクトを作成します。");
                descriptions.Add("Creates the text object for page footer.", "ページフッタに対するテキストオブジェクトを作成します。");
                descriptions.Add("Creates the text object for page number by the index.", "インデックスでページ数に対するテキストオブジェクトを作成します。");
                descriptions.Add("Renders all the pages to a SWF file.", "全てのページを SWF ファイルにレンダリングします。");
                descriptions.Add("Renders all the pages to a memory stream.", "全てのページをメモリのストリームにレンダリングします。");

                // UI element entries describe shared properties such as location, size, text and
                // font. One entry serves every place that uses the same English sentence, since
                // the table is keyed by text and not by member.
                descriptions.Add("Gets or sets the location of the UI element.", "UI 要素の位置を取得または設定します。");
                descriptions.Add("Gets or sets the size of the UI element.", "UI 要素のサイズを取得または設定します。");
                descriptions.Add("Gets or sets the text of the UI element.", "UI 要素のテキストを取得または設定します。");
                descriptions.Add("Gets or sets the font of the UI element.", "UI 要素のフォントを取得または設定します。");
                descriptions.Add("Gets or sets the fore ground color of the UI element.", "UI 要素の前景色を取得または設定します。");
                descriptions.Add("Gets or sets the visibility of the UI element.", "UI 要素を表示するかどうかを取得または設定します。");
                descriptions.Add("Gets or sets the value determines whether the UI element resize itself automatically base on its content.", "UI 要素がその内容を元に自分自身を自動的にリサイズするかどうかを示す値を取得または設定します。");
            
                // The method names Translate, Rotate and Scale stay in Latin letters in the
                // translation, matching the names shown in code.
                descriptions.Add("Resets the coordinate transformation caused by previous call on Translate, Rotate or Scale methods.", "Translate、Rotate、Scale メソッド上で以前の呼び出しによって発生した座標の変換をリセットします。");
                descriptions.Add("Gets or sets the images for customized buttons.", "カスタマイズボタンのイメージを取得または設定します");
                descriptions.Add("Prepends the specified translation to the transformation matrix of this page object.", "このページオブジェクトの変換行列の前に、指定した平行移動を付加します。");
                descriptions.Add("Draws the image represented by the specified Icon object at the specified coordinates.", "指定した Icon オブジェクトによって表されるイメージを指定した座標に描画します。");
                descriptions.Add("Draws the specified Image object at the specified location and with the specified size.", "指定した位置に指定したサイズで、指定した Image オブジェクトを描画します。");
                descriptions.Add("Draws the specified text string in the specified rectangle with the specified Brush and Font objects.", "指定した Brush オブジェクトと Font オブジェクトで、指定した文字列を指定した四角形内に描画します。");
                descriptions.Add("Draws the specified text string in the specified rectangle with the specified Brush and Font objects using the formatting attributes of the specified StringFormat object.", "指定した StringFormat オブジェクトの書式属性を使用して、指定した Brush オブジェクトおよび Font オブジェクトで、指定した四角形に指定した文字列を描画します。");
                // Category names and their translations.
                categories.Add("Appearance", "外観");
                // Category keys are short names. Appearance, just above, and the first few here
                // are standard CategoryAttribute names; the later ones belong to this component.
                // All of them share one table, so each name may appear only once.
                categories.Add("Behavior", "動作");
                categories.Add("Data", "データ");
                categories.Add("Display", "表示");
                categories.Add("Printing", "印刷");
                categories.Add("Drag and Drop", "ドラッグ＆ドロップ");
                categories.Add("SWF Detection", "SWF 検出");
                categories.Add("Flash Control", "Flash 制御");
                categories.Add("Movie Control", "Movie 制御");
                categories.Add("Alignment", "配置");

                // Category names are matched whole, so a multi-word name such as this one needs
                // its own entry.
                categories.Add("Plugin Version", "プラグイン バージョン");

                // The string table holds messages and labels. The {0} placeholder is kept in the
                // translation, so a format call that supplies one argument works with either text.
                strings.Add("About {0}...", "{0} のバージョン情報...");
                strings.Add("About C1Flash...", "C1Flash のバージョン情報...");
                strings.Add("Design...", "デザイン...");
                strings.Add("Transparent back ground color is not supported.", "透明の背景色はサポートしていません。");
                // Error messages are keyed by their whole English text, numeric limits included.
                // If a limit in the English message changes, the key and the translated value both
                // need the new number, or the lookup misses.
                strings.Add("Please use value between 1 and 2880 for Width and Height.", "Width および Height は、１から 2880 までの値で指定してください。");
                strings.Add("Please use value between 1 and 57600 for Width and Height.", "Width および Height は、１から 57600 までの値で指定してください。");
                strings.Add("The index value must be between 0 and 3.", "インデックス値は０から３までの値でなければなりません。");
                strings.Add("Not a JPEG image.", "JPEG イメージではありません。");
                strings.Add("Mask images must be monochrome.", "マスクイメージはモノクロでなければなりません。");
                strings.Add("At most only one can be True among the parameters pie and chord.", "円とこのパラメータ内でのみ True を設定できます。");
                strings.Add("Invalid number of Points", "Points の数が無効です。");
                strings.Add("Value can not be less than zero.", "値を０より小さくすることはできません。");
                strings.Add("Comparation on AddRemoveLog failed", "AddRemoveLog 上の比較に失敗しました。");
                strings.Add("Ratio must be between 0 to 255", "比率は０から 255 までの値でなければなりません。");
                strings.Add("No more gradient record could be added, limitation is 8.", "これ以上グラデーションレコードを追加することができません。限界は８です。");
                strings.Add("Value that greater than 0 is valid.", "０より大きい値が有効です。");
                strings.Add("Depth can only be value greater than or equal to zero.", "深さは０以上の値でなければなりません。");

                // "Page Header" and "Page Footer" also appear in the HeaderFooter dialog table
                // below. Because they sit in different tables they do not collide, and each table
                // can give its own translation.
                strings.Add("Page Header", "ページヘッダ");
                strings.Add("Page Footer", "ページフッタ");
                strings.Add("http://www.veltenor.com", "http://www.grapecity.com");
                strings.Add("Do you want to replace the current button set?", "現在のボタンセットを置き換えますか？");

                // These are the navigation button names. The "Images for" entries below repeat
                // these names inside Japanese quotation brackets, so renaming a button means
                // editing both groups.
                strings.Add("First Button", "先頭 ボタン");
                strings.Add("Previous Button", "戻る ボタン");
                strings.Add("Next Button", "次へ ボタン");
                strings.Add("Last Button", "最後 ボタン");

                strings.Add("Images for First Button", "「先頭 ボタン」のイメージ");
                strings.Add("Images for Previous Button", "「戻る ボタン」のイメージ");
                strings.Add("Images for Next Button", "「次へ ボタン」のイメージ");
                strings.Add("Images for Last Button", "「最後 ボタン」のイメージ");

                // The range stated in the key, 10 to 100000, is repeated in the translation, so
                // both sides must change together.
                strings.Add("The valid value for Interval property is between 10 to 100000.", "Interval プロパティの有効値は 10 から 100000 までです。");                
                strings.Add("Value should between 0.00 and 1.00.", "値は 0.00 から 1.00 の間でなければなりません。");
                strings.Add("Images need to be in the same size.", "イメージは同じサイズでなければなりません。");

                // Short button captions. The same English words appear again in the SlideDesigner
                // table with different translations, for example "First" and "Next", so the text
                // returned depends on which table is searched.
                strings.Add("First", "先頭");
                strings.Add("Back", "戻る");
                strings.Add("Next", "次へ");
                strings.Add("Last", "最後");

                #region HeaderFooter
                // Each dialog gets its own table, created fresh on every call. Keys such as "&OK"
                // can therefore repeat across dialogs without Add throwing, and two calls never
                // share an inner table.
                Hashtable HeaderFooter = new Hashtable();
                HeaderFooter.Add("Header", "ヘッダ");
                HeaderFooter.Add("Footer", "フッタ");
                // In Windows Forms captions the ampersand marks the access key. The translation
                // keeps that key by placing it in parentheses after the text, as (&O) for OK.
                HeaderFooter.Add("&OK", "OK(&O)");
                HeaderFooter.Add("&Cancel", "キャンセル(&C)");
                HeaderFooter.Add("Page Number", "ページ番号");
                HeaderFooter.Add("Page Header", "ページヘッダ");
                HeaderFooter.Add("Page Footer", "ページフッタ");
                // Keys must be unique within one table. "Header & Footer" is a different key from
                // "Header" and "Footer" above, so all three coexist.
                HeaderFooter.Add("Header & Footer", "ヘッダ＆フッタ");
                #endregion
                #region SlideSize
                // Labels in this dialog carry their trailing colon in both key and value, so label
                // text without the colon would not match.
                Hashtable SlideSize = new Hashtable();
                SlideSize.Add("Width:", "幅:");
                SlideSize.Add("Height:", "高さ:");
                SlideSize.Add("Slide Mode:", "スライドモード:");
                SlideSize.Add("Delay:", "遅延:");
                SlideSize.Add("Background Color:", "背景色:");

                SlideSize.Add("Make Default", "デフォルト設定");
                SlideSize.Add("&OK", "OK(&O)");
                SlideSize.Add("&Cancel", "キャンセル(&C)");
                // The dialog caption is stored next to its labels, so one table covers all the
                // text of this dialog.
                SlideSize.Add("Slide Size", "スライドのサイズ");
                #endregion
                #region SlideDesigner
                Hashtable SlideDesigner = new Hashtable();
                SlideDesigner.Add("Slide Size...", "スライドのサイズ...");
                // In Windows Forms text a doubled ampersand shows one literal ampersand. Both the
                // doubled and the single form are listed, each mapping to the same Japanese text,
                // so either spelling of the source text finds an entry.
                SlideDesigner.Add("Header && Footer...", "ヘッダ＆フッタ...");
                SlideDesigner.Add("Header & Footer...", "ヘッダ＆フッタ...");
                // Without the ellipsis this is a third distinct key for the same header and footer
                // command.
                SlideDesigner.Add("Header && Footer", "ヘッダ＆フッタ");
                SlideDesigner.Add("Use Default", "デフォルトを使用");

                SlideDesigner.Add("Properties", "プロパティ");
                SlideDesigner.Add("Buttons", "ボタン");

                SlideDesigner.Add("Preview", "プレビュー");
                SlideDesigner.Add("Style List", "スタイルリスト");

                SlideDesigner.Add("First", "最初");
                SlideDesigner.Add("Back", "戻る");
                SlideDesigner.Add("Next", "進む");
                SlideDesigner.Add("Last", "最後");

                SlideDesigner.Add("Options", "オプション");
                SlideDesigner.Add("Size", "サイズ");
                SlideDesigner.Add("View", "表示");
                SlideDesigner.Add("Rulers", "ルーラー");
                SlideDesigner.Add("Show Grid", "グリッド");

                // Alignment captions. "Center" and "Middle" map to the same Japanese text; equal
                // values are allowed, and only equal keys make Add throw.
                SlideDesigner.Add("Align", "配置");
                SlideDesigner.Add("Left", "左揃え");
                SlideDesigner.Add("Center", "中央揃え");
                SlideDesigner.Add("Right", "右揃え");
                SlideDesigner.Add("Top", "上揃え");
                SlideDesigner.Add("Middle", "中央揃え");
                SlideDesigner.Add("Bottom", "下揃え");

                SlideDesigner.Add("Replace Current Style", "現在のスタイルを置き換える");
                SlideDesigner.Add("&OK", "OK(&O)");
                SlideDesigner.Add("&Cancel", "キャンセル(&C)");
                SlideDesigner.Add("C1FlashSlide Designer", "C1Flash Slide デザイナ");
                SlideDesigner.Add("Customize...", "カスタマイズ...");
                #endregion
                #region CustomButtons
                // The custom button dialog table follows the same pattern: its own instance, so
                // its "&OK" and "&Cancel" keys do not clash with those in the other dialog tables.
                Hashtable CustomButtons = new Hashtable();
                CustomButtons.Add("&OK", "OK(&O)");
                CustomButtons.Add("&Cancel", "キャンセル(&C)");
                // Long instruction sentences are keys too, and they must match the dialog's
                // English text exactly.
                CustomButtons.Add("Select a button category, specify at least the Normal Image for each category.", "ボタンのカテゴリを選択し、それぞれのイメージを指定してください。");
                CustomButtons.Add("Note: Each image should be in the same size.", "注記：各イメージは同じサイズで指定してください。");
                CustomButtons.Add("Category:", "カテゴリ：");
                // Image slot names translate to short state words rather than literal phrases.
                // Only the key side has to match the source text.
                CustomButtons.Add("Normal Image", "標準");
                CustomButtons.Add("Hover Image", "マウス通過");
                CustomButtons.Add("Down Image", "ボタン押下");
                CustomButtons.Add("Clear", "クリア");
                CustomButtons.Add("Customize Button Styles", "ボタンスタイルのカスタマイズ");
                #endregion

                // The dialog tables are registered only after all four are filled. If an earlier
                // Add throws, no dialog table is registered, while the flat tables keep what was
                // already added. The outer key is the dialog name and its value is the inner
                // Hashtable, so a lookup goes by dialog name first, then by caption.
                dialogs.Add("HeaderFooter", HeaderFooter);
                dialogs.Add("SlideSize", SlideSize);
                dialogs.Add("SlideDesigner", SlideDesigner);
                // Adding a dialog takes a new inner table above plus one more entry here, under a
                // name not yet used in dialogs.
                dialogs.Add("CustomButtons", CustomButtons);
            }
            #endregion
        }

		#endregion
	}
}
