-- eye: the accounts that may log in to SelmeLia
CREATE DATABASE IF NOT EXISTS eye CHARACTER SET utf8mb4;
USE eye;
CREATE TABLE IF NOT EXISTS account (
    username VARCHAR(50) NOT NULL PRIMARY KEY,
    password VARCHAR(100) NOT NULL
);
