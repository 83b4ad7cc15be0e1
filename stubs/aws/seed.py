# Stand-in for AWS: seeds the moto_server that start.sh started, then adds one point per metric and
# running instance each minute. The first three calls, unchecked, make the IAM user and its key pair;
# everything after them is signed with that pair.
import datetime, json, os, socket, time
import boto3
from botocore.config import Config

ENDPOINT = "http://127.0.0.1:5000"
METRICS = ["CPUUtilization", "NetworkIn", "NetworkOut", "DiskReadBytes", "DiskWriteBytes"]
SCALE = [1, 1000, 2000, 500, 700]


def datum(instance_id, m, t):
    # Two samples a point: their average is SCALE * (3 + minutes since the epoch % 95), their
    # maximum three SCALEs above it.
    average = SCALE[m] * (3 + int(t.timestamp()) // 60 % 95)
    return {"MetricName": METRICS[m], "Dimensions": [{"Name": "InstanceId", "Value": instance_id}],
            "Timestamp": t, "StatisticValues": {"SampleCount": 2, "Sum": 2 * average,
                                                "Minimum": average - 3 * SCALE[m], "Maximum": average + 3 * SCALE[m]}}


def client(service, region, key):
    return boto3.client(service, region_name=region, endpoint_url=ENDPOINT,
                        aws_access_key_id=key["AccessKeyId"], aws_secret_access_key=key["SecretAccessKey"],
                        config=Config(disable_request_compression=True))


while socket.socket().connect_ex(("127.0.0.1", 5000)) != 0:
    time.sleep(0.2)

iam = client("iam", "us-east-1", {"AccessKeyId": "seed", "SecretAccessKey": "seed"})
iam.create_user(UserName="monitor")
iam.put_user_policy(UserName="monitor", PolicyName="monitoring", PolicyDocument=json.dumps(
    {"Version": "2012-10-17", "Statement": [{"Effect": "Allow", "Resource": "*", "Action": [
        "ec2:DescribeInstances", "ec2:RunInstances", "ec2:StopInstances",
        "monitoring:GetMetricStatistics", "monitoring:PutMetricData"]}]}))
key = iam.create_access_key(UserName="monitor")["AccessKey"]

running = {}
for region, kind, monitoring, stop in [("us-east-1", "t2.micro", True, False), ("us-east-1", "t2.small", False, False),
                                       ("eu-west-1", "m5.large", False, False), ("ap-southeast-2", "t3.micro", False, True)]:
    ec2 = client("ec2", region, key)
    instance_id = ec2.run_instances(ImageId="ami-12c6146b", MinCount=1, MaxCount=1, InstanceType=kind,
                                    Monitoring={"Enabled": monitoring})["Instances"][0]["InstanceId"]
    if stop:
        ec2.stop_instances(InstanceIds=[instance_id])
    else:
        running[instance_id] = client("cloudwatch", region, key)

# One-minute points for the last three hours, hourly points back fifteen days before them.
now = datetime.datetime.now(datetime.timezone.utc).replace(second=0, microsecond=0)
times = [now - datetime.timedelta(minutes=i) for i in range(180)]
hour = now.replace(minute=0)
times += [hour - datetime.timedelta(hours=h) for h in range(3, 15 * 24 + 1)]
for instance_id, cloudwatch in running.items():
    for m in range(len(METRICS)):
        cloudwatch.put_metric_data(Namespace="AWS/EC2", MetricData=[datum(instance_id, m, t) for t in times])

with open("keys.txt.new", "w") as f:
    f.write(key["AccessKeyId"] + "\n" + key["SecretAccessKey"] + "\n")
os.rename("keys.txt.new", "keys.txt")
print("Access key: " + key["AccessKeyId"] + "\nSecret key: " + key["SecretAccessKey"], flush=True)

while True:
    now += datetime.timedelta(minutes=1)
    time.sleep(max(0, (now - datetime.datetime.now(datetime.timezone.utc)).total_seconds()))
    for instance_id, cloudwatch in running.items():
        cloudwatch.put_metric_data(Namespace="AWS/EC2", MetricData=[datum(instance_id, m, now) for m in range(len(METRICS))])
