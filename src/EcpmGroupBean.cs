/*
 * The ecpm layer configuration of one ad type, as EcpmGroupBase reads it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EcpmGroupBean
{
    public List<int> start_ecpm;        // 每个关卡段的起始层索引
    public List<Level> levels;          // 每个关卡段的ecpm层级，从高到低
    public List<UpLayer> up_layers;     // 按请求次数向上跳的层数
    public List<int> down_layer;        // 向下跳的层数
    public List<StepTime> step_times;   // 按时间向上跳的层数
}

[Serializable]
public class Level
{
    public List<int> level;
}

[Serializable]
public class UpLayer
{
    public List<Layer> up_layer;
}

[Serializable]
public class Layer
{
    public List<int> layer;             // [请求次数上限, 跳转层数]
}

[Serializable]
public class StepTime
{
    public List<int> step_time;         // [秒, 跳转层数]
}
