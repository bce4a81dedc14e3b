using System;
[Serializable]
public class CartonLotoClas
{
}
