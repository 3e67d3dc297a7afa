#!/usr/bin/env python3
"""Stands in for the STS token service and the object store of Calvivel.OSS.Provider: one local HTTP server."""
import argparse, base64, hashlib, hmac, json, os, secrets, time, uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

BUCKET = "calvivel-local"
KEY = secrets.token_bytes(32)
ISSUED = {}  # key id -> (security token, expiry as time.time())


def secret_of(key_id):
    return base64.b64encode(hmac.new(KEY, key_id.encode(), hashlib.sha256).digest()).decode()


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def reply(self, status, body, ctype, headers=()):
        data = body.encode()
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        for name, value in headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0))

    def do_POST(self):
        form = parse_qs(self.body().decode())
        role, kind = form.get("rolename", [""])[0], form.get("type", [""])[0]
        if urlsplit(self.path).path != "/sts":
            return self.error(404, "NoSuchService", "Only POST /sts issues tokens.")
        if role not in opts.roles:
            answer = {"status": False, "errorCode": "NoSuchRole", "error": "unknown role: " + role}
        else:
            key_id = "STS." + uuid.uuid4().hex
            expires = time.time() + opts.ttl
            answer = {"status": True, "result": {
                "securityToken": uuid.uuid4().hex, "accessKeySecret": secret_of(key_id), "accessKeyId": key_id,
                "expiration": time.strftime("%Y-%m-%dT%H:%M:%S", time.gmtime(expires)) + ".%03dZ" % (expires % 1 * 1000),
                "endpoint": "http://127.0.0.1:%d" % self.server.server_port, "bucketName": BUCKET, "dir": role + "/"}}
            ISSUED[key_id] = (answer["result"]["securityToken"], expires)
            print("token", key_id, role, kind, answer["result"]["expiration"], flush=True)
        self.reply(200, json.dumps(answer), "application/json")

    def do_PUT(self):
        data = self.body()
        path = unquote(urlsplit(self.path).path)
        bucket, _, key = path.lstrip("/").partition("/")
        auth = self.headers.get("Authorization", "")
        key_id, _, signature = auth[4:].partition(":") if auth.startswith("OSS ") else ("", "", "")
        token = self.headers.get("x-oss-security-token", "")
        to_sign = "\n".join(["PUT", self.headers.get("Content-Type", ""), self.headers.get("Date", ""), token, path])
        expected = base64.b64encode(hmac.new(secret_of(key_id).encode(), to_sign.encode(), hashlib.sha1).digest()).decode()
        target = os.path.normpath(os.path.join(opts.root, bucket, key))
        if not key_id or not hmac.compare_digest(signature, expected):
            return self.error(403, "SignatureDoesNotMatch", "The request signature we calculated does not match the signature you provided.")
        issued_token, expires = ISSUED.get(key_id, (None, 0))
        if token != issued_token:
            return self.error(403, "InvalidAccessKeyId", "The security token you provided is invalid.")
        if time.time() >= expires:
            return self.error(403, "SecurityTokenExpired", "The security token you provided has expired.")
        if bucket != BUCKET:
            return self.error(404, "NoSuchBucket", "The specified bucket does not exist.")
        if not key or not target.startswith(os.path.normpath(opts.root) + os.sep):
            return self.error(400, "InvalidObjectName", "The specified object name is not valid.")
        os.makedirs(os.path.dirname(target), exist_ok=True)
        with open(target, "wb") as f:
            f.write(data)
        print("stored", bucket + "/" + key, len(data), flush=True)
        self.reply(200, "", "text/plain", [("ETag", '"%s"' % hashlib.md5(data).hexdigest().upper())])

    def error(self, status, code, message):
        request_id = uuid.uuid4().hex.upper()
        xml = ('<?xml version="1.0" encoding="UTF-8"?>\n<Error><Code>%s</Code><Message>%s</Message>'
               '<RequestId>%s</RequestId><HostId>127.0.0.1:%d</HostId></Error>'
               % (code, message, request_id, self.server.server_port))
        self.reply(status, xml, "application/xml", [("x-oss-request-id", request_id)])


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description="STS and object-store stand-in for Calvivel.OSS.Provider")
    parser.add_argument("--port", type=int, default=0, help="0 picks a free port")
    parser.add_argument("--root", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "store"))
    parser.add_argument("--ttl", type=float, default=3600, help="token lifetime in seconds")
    parser.add_argument("--roles", type=lambda s: s.split(","), default=["avatar", "image"])
    opts = parser.parse_args()
    ThreadingHTTPServer.allow_reuse_address = True
    server = ThreadingHTTPServer(("127.0.0.1", opts.port), Handler)
    print("listening http://127.0.0.1:%d" % server.server_port, flush=True)
    server.serve_forever()
