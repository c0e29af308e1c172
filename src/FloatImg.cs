using UnityEngine;

/// <summary>
/// 浮空伤害数字管理
/// </summary>
public class FloatImg : Singleton<FloatImg>
{
    private bool isOn = false;          //是否开启浮空伤害
    [SerializeField]
    private SimpleObjectPooler objectPooler; //对象池
    private GameObject go;             //取出的对象
    private void Start()
    {
        // The option is read once at Start; while it is off, FloatNumber calls return without
        // taking anything from the pool.
        isOn = ReadAllText.Options().FloatImg;
    }
    public void FloatNumber(Vector3 position, int type, int num = 0)
    {
        if (!isOn)
            return;
        go = objectPooler.GetPooledGameObject(); //初始化数字
        // Position is set before activation, so the number first appears at position.
        go.transform.position = position;
        go.SetActive(true);
        go.GetComponent<FloatNumber>().Shoot(type, num); //设置数字朝向以及类型
    }
}
