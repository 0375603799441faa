/// <summary>
/// Its values index SoundControl's UI and battle clip arrays.
/// </summary>
public enum SoundsType
{
    BaseClick,
    ShopBuy,
    GeneratorEnergyCollectSound
}
