/// <summary>
/// Pairs a property type with its float value.
/// </summary>
public class ValidProperty
{
	public PropertyType eType;
	public float fData;

	public ValidProperty(PropertyType type, float data)
	{
		eType = type;
		fData = data;
	}
}
