/// <summary>
/// Contract for a bar exposing a settable current value and maximum value.
/// </summary>
public interface IBar
{
	float CurrentValue {get; set;}
    float MaxValue { get;set;}
}
