using UnityEngine;

namespace Api
{
public class PropertyT<T>
{
	public T id;
}

public class PropertySerialNo
{
	//프라퍼티 클래스가 가지고 있는 SerialNo
	public long serial_no;
}

public class Property
{
	public long id;
	
	//프라퍼티 클래스가 가지고 있는 SerialNo
	public long serial_no;
	
}

}
