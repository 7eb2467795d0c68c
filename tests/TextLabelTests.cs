using System.Linq;
using UnityEngine;
using Xunit;

public class TextLabelTests {

	[Fact]
	public void SetTextLaysOutOneGlyphOfModelsFontPerCharacter() {
		var model = new GameObject("Model").AddComponent<Model>();
		model.font = new[] { new Sprite { name = "1", rect = new Rect(0, 0, 75, 75) }, new Sprite { name = "2", rect = new Rect(0, 0, 75, 75) } };
		var glyph = Engine.Asset("Glyph");
		glyph.AddComponent<SpriteRenderer>();
		var label = new GameObject("Label").AddComponent<TextLabel>();
		label.spritePrefab = glyph;
		label.align = TextLabel.TextFieldAlign.LEFT;
		label.SetText("21");
		var glyphs = label.GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(new[] { "2", "1" }, glyphs.Select(g => g.sprite.name));
		Assert.Equal(new[] { 0f, 0.5f }, glyphs.Select(g => g.transform.position.x));
	}
}
